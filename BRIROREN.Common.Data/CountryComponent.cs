/*
 * Reads the [CountryIssuance] table over OLE DB and returns its rows as lists of CountryIssuance
 * inside an ApiResponse; the class offers no writes. Both queries open a new connection from the
 * static connection string set by the constructor, fill a DataTable, and turn it into a list
 * through SetRecord and ReadRecord. A failed full listing reports detailed Errors, while a failed
 * lookup by Id is logged instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

using BRIROREN.Common.Interface;

namespace BRIROREN.Common.Data
{
    /// <summary>
    /// Summary description for CountryComponent
    /// </summary>
    public class CountryComponent
    {
        /// <summary>
        /// Replaced with a new ApiResponse at the start of each public method and returned at its
        /// end.
        /// </summary>
        private ApiResponse Resp;

        // for logging
        private static readonly ILogger logger = new Logger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// connection string
        /// </summary>
        private static string ConnStr = "";

        /// <summary>
        /// Country-Issuance table name
        /// </summary>
        private static string TableName = "[CountryIssuance]";

        /// <summary>
        /// Summary description for CountryComponent
        /// </summary>
        public CountryComponent()
        {
            // ConnStr is static, so every new CountryComponent overwrites the value shared by all
            // instances.
            ConnStr = PaymentConversionTool.Utility.GetConnectionString();
        }

        #region CountryIssuance

        /// <summary>
        /// This method is use to Get Country Record
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the List of Country</returns>
        public ApiResponse GetRecordList()
        {
            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    // All rows come back in Id order, with no status or usability filter.
                    string sql = string.Format("SELECT * FROM {0} ORDER BY Id ASC", TableName);
                    Cmd.CommandText = sql;
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    da.Fill(dt);

                    Resp.Data = SetRecord(dt);
                    Resp.Success = true;
                }
                catch (Exception e)
                {
                    Resp.Success = false;
                    Resp.Message = e.Message;
                    Resp.Errors = ApiResponse.GetDetailedErrorMessage(e).ToArray();
                }
                finally
                {
                    if (Conn.State != ConnectionState.Closed)
                    {
                        Conn.Close();
                    }
                }
            }

            return Resp;
        }

        /// <summary>
        /// This method is use to get Country Issuance by Id
        /// </summary>
        /// <returns>Returns ApiResponse which will contain the Country</returns>
        public ApiResponse GetRecord(string _id)
        {
            Resp = new ApiResponse();

            using (OleDbConnection Conn = new OleDbConnection(ConnStr))
            {
                try
                {
                    OleDbCommand Cmd = Conn.CreateCommand();
                    Conn.Open();
                    // Data is a list even for a single Id, and it is empty when no row matches.
                    string sql = string.Format("SELECT * FROM {0} WHERE Id=@Id", TableName);
                    Cmd.CommandText = sql;
                    Cmd.Parameters.AddWithValue("@Id", _id);
                    Cmd.Connection = Conn;

                    DataTable dt = new DataTable();
                    OleDbDataAdapter da = new OleDbDataAdapter();
                    da.SelectCommand = Cmd;
                    da.Fill(dt);

                    Resp.Data = SetRecord(dt);
                    Resp.Success = true;
                }
                catch (Exception e)
                {
                    Resp.Success = false;
                    Resp.Message = e.Message;
                    // Failures here are logged, and Errors is left unset.
                    logger.LogException(e, MethodBase.GetCurrentMethod().Name);
                }
                finally
                {
                    if (Conn.State != ConnectionState.Closed)
                    {
                        Conn.Close();
                    }
                }
            }

            return Resp;
        }

        /// <summary>
        /// This is a utility method used by GetRecord(s)
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <returns>Returns Country</returns>
        private static CountryIssuance ReadRecord(DataRow row)
        {
            // Id and CountryNumCode must both hold numeric text. An empty or DBNull value makes
            // Convert.ToInt32 throw, and the caller's catch then fails the whole query.
            // UsableForTransaction is turned into text before Utility.GetBool reads it.
            return new CountryIssuance()
            {
                Id = Convert.ToInt32(row["Id"].ToString()),
                CountryTwoCode = row["CountryTwoCode"].ToString(),
                CountryName = row["CountryName"].ToString(),
                CountryThreeCode = row["CountryThreeCode"].ToString(),
                CountryNumCode = Convert.ToInt32(row["CountryNumCode"].ToString()),
                CountryPhoneCode = row["CountryPhoneCode"].ToString(),
                UsableForTransaction = PaymentConversionTool.Utility.GetBool(row["UsableForTransaction"].ToString()),
            };

        }

        /// <summary>
        /// This is a utility method used by GetRecord(s)
        /// </summary>
        /// <param name="table">DataTable</param>
        /// <returns>Returns List of CountryIssuance</returns>
        private List<CountryIssuance> SetRecord(DataTable table)
        {
            // One entry per row in table order; unlike the bank list, no placeholder entry is
            // added.
            List<CountryIssuance> _lst = new List<CountryIssuance>();

            foreach (DataRow row in table.Rows)
            {
                CountryIssuance _rec = CountryComponent.ReadRecord(row);
                _lst.Add(_rec);
            }

            return _lst;
        }
        #endregion
    }
}
