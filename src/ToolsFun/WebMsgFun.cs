/*
 * Writes a browser alert script carrying the given message into the current HTTP response.
 */
using System;
using System.Web;

namespace ToolsFun
{
    /// <summary>
    /// 網頁訊息
    /// </summary>
    public class WebMsgFun
    {
        /// <summary>
        /// 以瀏覽器警示視窗顯示訊息，直接寫入目前的回應(呼叫端可能隨即結束回應)
        /// </summary>
        /// <param name="strMsg">訊息</param>
        public static void Show(String strMsg)
        {
            // Encoding keeps quotes and backslashes inside the single-quoted literal, and
            // HttpContext.Current must exist, so this only works during a request.
            HttpContext.Current.Response.Write("<script type=\"text/javascript\">alert('" + HttpUtility.JavaScriptStringEncode(strMsg) + "');</script>");
        }
    }
}
