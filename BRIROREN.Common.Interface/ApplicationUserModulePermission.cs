/*
 * Keeps a user's module-login flags in a name-to-bool map and converts it to and from
 * comma-separated "Name=True," text held in PermissionString. The constructor seeds every known
 * name as false. Once PermissionString is loaded, call SetCurrentPermission to lay its values over
 * those defaults. To store the map back, take the text from GetPermissionString.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BRIROREN.Common.Interface
{
    public class ApplicationUserModulePermission
    {
        public string UserId { get; set; }
        public string PermissionString { get; set; }
        public Dictionary<string, bool> PermissionList;
        public string RowStatus { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string UpdatedBy { get; set; }

        public ApplicationUserModulePermission()
        {
            this.PermissionString = "";
            this.RowStatus = PaymentConversionTool.Globals.RowStatusActive;
            this.CreatedDate = DateTime.Now;

            this.PermissionList = new Dictionary<string, bool>
            {
                { "JompayLogin", false },
                { "DuitNowLogin", false },
            };
        }

        /// <summary>
        /// A name missing from the map reads as false instead of throwing, so a misspelled name
        /// denies access.
        /// </summary>
        public bool GetPermission(string permissionName)
        {
            if (this.PermissionList.ContainsKey(permissionName)) return this.PermissionList[permissionName];
            return false;
        }

        public void SetPermission(string permissionName, bool value)
        {
            // Assigning through the indexer adds a name that is not yet present, so the map can
            // grow past the two seeded entries.
            this.PermissionList[permissionName] = value;
        }

        public string GetPermissionString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in this.PermissionList)
            {
                // Every pair ends with a comma, the last one too. With only DuitNowLogin set, the
                // result is "JompayLogin=False,DuitNowLogin=True,".
                sb.AppendFormat("{0}={1},", item.Key, item.Value);
            }

            return sb.ToString();
        }

        public void SetCurrentPermission()
        {
            this.ReadPermissionString(this.PermissionString);
        }

        public void ReadPermissionString(string _csv)
        {
            // Null or empty text leaves the current map unchanged.
            if (string.IsNullOrEmpty(_csv)) return;
            var m = _csv.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < m.Length; i++)
            {
                var kvp = m[i].Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // Items that do not split into exactly two parts, such as "Name" or "a=b=c", are
                // skipped. Spaces are removed from both parts, and Convert.ToBoolean throws
                // FormatException for any value other than true or false, in any letter case.
                if (kvp.Length == 2)
                {
                    var pm = kvp[0].Replace(" ", "");
                    this.PermissionList[pm] = Convert.ToBoolean(kvp[1].Replace(" ", ""));
                }
            }
        }
    }
}
