/*
 * Shows a searchable, paged list of the files in the folder named by the "fileplace" app setting.
 * Page_Load first checks the MenuID query value against the menu data and stops the response when
 * access is denied. It also reads an optional FileNameInitLen setting from the menu's mode string.
 * GetGBAList rebuilds the list from disk on every search or page change. It turns each file into a
 * DataTable row, filters rows by fixed-position substrings of the file name and binds the sorted
 * result to gvGBAList.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;

namespace UI.GBATxt.Web
{
    /// <summary>
    /// GBA 日文本
    /// FunCode : GBA027
    /// </summary>
    public partial class GBAText : System.Web.UI.Page
    {
        /// <summary>
        /// 程式功能代碼
        /// </summary>
        private String strDefMenuID = "";
        /// <summary>
        /// Number of leading file-name characters the lot and date filters skip; it stays 0 unless
        /// the menu mode string supplies FileNameInitLen.
        /// </summary>
        private int intDefFileNameInital = 0;

        #region 載入事件
        /// <summary>
        /// 載入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            strDefMenuID = Request.QueryString["MenuID"];
            

            #region Step.1 取得功能權限

            if (strDefMenuID != "")
            {
                System.Collections.SortedList srtMenuList = DB.SystemData.DAT.SysDataDT.GetMenuModeDT(strDefMenuID, null);
                // string.Concat turns a null or missing PK_MnuNo into "", so a menu with no key is
                // treated as no permission.
                if (string.Concat(srtMenuList["PK_MnuNo"]) == "")
                {
                    ToolsFun.WebMsgFun.Show("您沒有權限進入此單元。");
                    Response.End();
                    return;
                }
                else
                {
                    //權限集合 & 參數字串分割
                    string[] strListFuncs = null;
                    string strFuncListAndPara;
                    char[] charListSplit = { '&' };    //集合分割符
                    char[] charParaSplit = { '=' };    //參數分割符
                    // mnuMode is a list of key=value pairs separated by '&'; for
                    // "A=1&FileNameInitLen=3" the loop sets the offset to 3.
                    strFuncListAndPara = srtMenuList["mnuMode"].ToString();
                    strListFuncs = strFuncListAndPara.Split(charListSplit);
                    foreach (string srt in strListFuncs)
                    {
                        // The key is matched without regard to case; if it appears more than once,
                        // the last value wins.
                        if (srt.Split(charParaSplit)[0].ToLower() == "FileNameInitLen".ToLower())
                        {
                            // A value that doesn't parse leaves the offset at 0.
                            int.TryParse(srt.Split(charParaSplit)[1], out intDefFileNameInital);
                        }
                    }
                }
            }
            else
            {
                ToolsFun.WebMsgFun.Show("您沒有權限進入此單元。");
                Response.End();
                return;
            }

            #endregion

        }
        #endregion

        /// <summary>
        /// 取得GBA清單列表
        /// </summary>
        private void GetGBAList()
        {
            
            // At least one of the three criteria must be filled in; otherwise the grid is not
            // rebound.
            if (txtLotNumber.Text.Trim() != "" || txtDate.Text.Trim() != "" || txtNumber.Text.Trim() != "")
            {
                //**判斷路徑是否存在
                string strFilePlace = System.Configuration.ConfigurationManager.AppSettings["fileplace"];
                if (!String.IsNullOrEmpty(strFilePlace))
                {
                    
                    // A value starting with "~" is app-relative and is mapped to a physical path;
                    // any other value is used as it is.
                    if (strFilePlace.Substring(0, 1) == "~")
                    {
                        strFilePlace = Server.MapPath(strFilePlace);
                    }
                    // A missing folder is created, so the search then finds no files and binds an
                    // empty grid.
                    if (!Directory.Exists(strFilePlace))
                        Directory.CreateDirectory(strFilePlace);
                    DirectoryInfo directory = new DirectoryInfo(strFilePlace);
                    FileInfo[] files = directory.GetFiles();
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn() { ColumnName = "txtFileID", DataType = Type.GetType("System.Int32") });
                    dt.Columns.Add(new DataColumn() { ColumnName = "txtFileName", DataType = Type.GetType("System.String") });
                    dt.Columns.Add(new DataColumn() { ColumnName = "txtURL", DataType = Type.GetType("System.String") });
                    dt.Columns.Add(new DataColumn() { ColumnName = "txtUpdateDate", DataType = Type.GetType("System.String") });
                    dt.Columns.Add(new DataColumn() { ColumnName = "txtNewDate", DataType = Type.GetType("System.String") });
                    int intCount = 0;
                    foreach (FileInfo file in files)
                    {

                        DataRow dr = dt.NewRow();
                        // IDs are 1-based in the order the folder returns files, not in the final
                        // sort order.
                        dr["txtFileID"] = (intCount + 1);
                        dr["txtFileName"] = Path.GetFileNameWithoutExtension(file.FullName);
                        dr["txtURL"] = Path.GetFileName(file.FullName);
                        dr["txtUpdateDate"] = file.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");
                        // Sort key: the name without its extension, minus the first two
                        // characters, so "AB2024001" sorts as "2024001", compared as text.
                        dr["txtNewDate"] = Path.GetFileNameWithoutExtension(file.FullName).Remove(0, 2);
                        dt.Rows.Add(dr);
                        intCount++;
                    }
                    // A filled-in lot number takes priority and the other fields are then ignored;
                    // otherwise one of the date/number branches always matches.
                    string strWhere = "";
                    #region 預設條件
                    //線別
                    if (txtLotNumber.Text.Trim() != "")
                    {
                        // DataColumn SUBSTRING is 1-based, so with offset 3 this takes 8
                        // characters starting at position 4; a LIKE with '%' on both ends is a
                        // contains match.
                        strWhere = "(SUBSTRING(txtFileName," + (intDefFileNameInital + 1) + ", 8) like '%" + EscapeFilterValue(txtLotNumber.Text.Trim()) + "%')";
                    }
                    //機號
                    else if (txtDate.Text.Trim() == "" && txtNumber.Text.Trim() != "")
                    {
                        // The machine number is compared with the 10th character of the full file
                        // name including extension; this position does not depend on the offset.
                        strWhere = "(SUBSTRING(txtURL, 10, 1) like '%" + EscapeFilterValue(txtNumber.Text.Trim()) + "%')";
                    }
                    //日期
                    else if (txtDate.Text.Trim() != "" && txtNumber.Text.Trim() == "")
                    {
                        strWhere = "(SUBSTRING(txtFileName," + (intDefFileNameInital + 1) + ", 7) like '%" + EscapeFilterValue(txtDate.Text.Trim()) + "%')";
                    }
                    //日期、機號
                    else if (txtDate.Text.Trim() != "" && txtNumber.Text.Trim() != "")
                    {
                        strWhere = "(SUBSTRING(txtFileName, " + (intDefFileNameInital + 1) + ", 7) like '%" + EscapeFilterValue(txtDate.Text.Trim()) + "%') and " +
                                            "(SUBSTRING(txtURL, 10, 1) like '%" + EscapeFilterValue(txtNumber.Text.Trim().ToUpper()) + "%')";
                    }
                    #endregion
                    //排序欄位
                    string strExp = "txtNewDate desc";
                    //過濾排序
                    DataRow[] foundRows;
                    // Select applies the filter and returns the rows already ordered by txtNewDate
                    // descending.
                    foundRows = dt.Select(strWhere,strExp);

                    dt.DefaultView.RowFilter = strWhere;
                    
                    // Clone copies only the columns; the rows are imported into the new table in
                    // sorted order, so the grid shows them in that order.
                    DataTable dtnew = dt.Clone();
                    for (int i = 0; i < foundRows.Length; i++)
                    {
                        dtnew.ImportRow(foundRows[i]);
                    }

                    gvGBAList.DataSource = dtnew;
                    gvGBAList.DataBind();
                }
                else
                {
                    ToolsFun.WebMsgFun.Show("路徑參數未設定，請洽系統管理者！！");
                }
            }
            else
            {
                ToolsFun.WebMsgFun.Show("請輸入其一條件！！");
            }
        }

        /// <summary>
        /// 過濾條件字元跳脫
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeFilterValue(string value)
        {
            // Wraps *, % and [ ] in brackets so LIKE treats them as literal characters, and
            // doubles single quotes so the input can't end the quoted value; "5%'" becomes
            // "5[%]''".
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                    sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sb.Append("''");
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 查詢
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void butSearch_Click(object sender, EventArgs e)
        {
            // Keeps the current PageIndex, so a new search can open on a later page of the new
            // result.
            GetGBAList();
        }

        /// <summary>
        /// Gridview多頁面切換事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gvGBAList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The page index must be set before rebinding, because the list is rebuilt from disk
            // on every postback and nothing is cached.
            gvGBAList.PageIndex = e.NewPageIndex;
            GetGBAList();
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void butRe_Click(object sender, EventArgs e)
        {
            // Only the inputs are cleared; the grid keeps showing the last result until the next
            // search.
            txtDate.Text = "";
            txtNumber.Text = "";
            txtLotNumber.Text = "";
        }

    }
}
