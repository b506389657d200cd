using System.Collections.Generic;
using System.Data.OleDb;
using BRIROREN.Common.Interface;

namespace BRIROREN.Common.Data
{
    /// <summary>
    /// This class is used to control the common library
    /// </summary>
    public class CommonApi : ICommonInterface
    {
        #region Settings
        /// <summary>
        /// This function is use to create New Setting
        /// </summary>
        /// <returns>Returns ApiResponse which include the inserted record Id</returns>
        public ApiResponse AddSetting(ApplicationParameter _rec)
        {
            ParameterComponent parComp = new ParameterComponent();
            return parComp.AddRecord(_rec);
        }

        /// <summary>
        /// This method is use to reactivate or delete the Setting Record by Id
        /// </summary>
        /// <returns>Return api-response including Number of records altered</returns>
        public ApiResponse DeleteSetting(ApplicationParameter _rec)
        {
            ParameterComponent parComp = new ParameterComponent();
            // Only the Id of the passed object is used; its other fields are ignored.
            return parComp.DeleteRecord(_rec.Id.ToString());
        }

        /// <summary>
        /// This method is used to get all Setting
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the List of Setting or Error</returns>
        public ApiResponse GetSetting()
        {
            ParameterComponent parComp = new ParameterComponent();
            return parComp.GetRecordList();
        }

        /// <summary>
        /// This method is used to get Setting by Id
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the Setting</returns>
        public ApiResponse GetSetting(string _id)
        {
            ParameterComponent parComp = new ParameterComponent();
            return parComp.GetRecord(_id);
        }

        /// <summary>
        /// This function is use to update the existing Setting record
        /// </summary>
        /// <returns>Returns ApiResponse which will contain Number of Records Altered</returns>
        public ApiResponse UpdateSetting(ApplicationParameter _rec)
        {
            ParameterComponent parComp = new ParameterComponent();
            return parComp.UpdateRecord(_rec);
        }
        #endregion
    
        #region User
        /// <summary>
        /// This function is use to create New User
        /// </summary>
        /// <returns>Returns ApiResponse which include the inserted record Id</returns>
        public ApiResponse AddUser(ApplicationUser _rec)
        {
            UserComponent userComp = new UserComponent();
            return userComp.AddUser(_rec);
        }

        /// <summary>
        /// This method is use to reactivate or delete the User Record by Id
        /// </summary>
        /// <returns>Return api-response including Number of records altered</returns>
        public ApiResponse DeleteUser(ApplicationUser _rec)
        {
            UserComponent userComp = new UserComponent();
            // Only the Id is passed on, so the other fields of the user object have no effect on
            // the delete.
            return userComp.DeleteUser(_rec.Id.ToString());
        }

        /// <summary>
        /// This method is used to get all User
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the List of User or Error</returns>
        public ApiResponse GetUser()
        {
            UserComponent userComp = new UserComponent();
            return userComp.GetUserList();
        }

        /// <summary>
        /// This method is used to get User by Id
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the User</returns>
        public ApiResponse GetUser(string _id)
        {
            UserComponent userComp = new UserComponent();
            return userComp.GetUser(_id);
        }

        /// <summary>
        /// This function is use to update the existing User record
        /// </summary>
        /// <returns>Returns ApiResponse which will contain Number of Records Altered</returns>
        public ApiResponse UpdateUser(ApplicationUser _rec)
        {
            UserComponent userComp = new UserComponent();
            // The result of the user component is returned unchanged, so any success or failure
            // comes straight from there.
            return userComp.UpdateUser(_rec);
        }
        #endregion
    }
}
