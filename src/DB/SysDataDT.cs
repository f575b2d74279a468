/*
 * Reads one SysMenu row by its key into a SortedList of column name to value. It runs either on
 * the caller's transaction connection or on its own connection from the SysData connection string,
 * which it opens and disposes itself.
 */
using System;
using System.Collections;
using System.Configuration;
using MySqlConnector;

namespace DB.SystemData.DAT
{
    /// <summary>
    /// 系統資料存取
    /// </summary>
    public class SysDataDT
    {
        /// <summary>
        /// 取得功能選單資料(欄位名稱 → 值)，查無資料時回傳空集合
        /// </summary>
        /// <param name="strMenuID">功能代碼</param>
        /// <param name="tran">呼叫端交易，null 時自行開啟連線</param>
        /// <returns></returns>
        public static SortedList GetMenuModeDT(String strMenuID, MySqlTransaction tran)
        {
            SortedList srtList = new SortedList();
            // With a transaction the caller owns the connection, so it is neither opened nor
            // disposed here.
            MySqlConnection conn = (tran != null) ? tran.Connection : new MySqlConnection(ConfigurationManager.ConnectionStrings["SysData"].ConnectionString);
            try
            {
                if (tran == null)
                    conn.Open();
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM SysMenu WHERE PK_MnuNo = @PK_MnuNo", conn, tran);
                cmd.Parameters.AddWithValue("@PK_MnuNo", strMenuID);
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    // Only the first row is read, and a missing row leaves the list empty rather
                    // than null.
                    if (dr.Read())
                    {
                        // Keys are column names, kept in sorted order, and database nulls come
                        // back as DBNull.Value.
                        for (int i = 0; i < dr.FieldCount; i++)
                            srtList[dr.GetName(i)] = dr.GetValue(i);
                    }
                }
            }
            finally
            {
                if (tran == null)
                    conn.Dispose();
            }
            return srtList;
        }
    }
}
