/*
 * Admin page for the message-callback settings. On first load it shows the callback address built
 * from the current request, the Msg_Token and Msg_AESKey values read from qywx_config.xml, and the
 * is_qywx_notice web.config flag as a checkbox. Saving writes the two trimmed values back into the
 * same XML file and then calls QywxParam.DeleteToken. The test button fetches an app access token
 * and sends a notice to the user typed in txt_toUser. Toggling the checkbox writes "1" or "0" to
 * web.config.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DNHelper;
using DNHlper;

namespace Car.admin
{
    public class qywx_setting_2 : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txt_url;
        protected System.Web.UI.WebControls.TextBox txt_token;
        protected System.Web.UI.WebControls.TextBox txt_aes;
        protected System.Web.UI.WebControls.CheckBox cb_wx_notice;
        protected System.Web.UI.WebControls.TextBox txt_toUser;
        protected System.Web.UI.WebControls.Button btn_test;
        protected System.Web.UI.WebControls.Button btn_save;

        /// <summary>
        /// Builds an absolute URL from the request's scheme and host, then the application path
        /// from AppHelper.GetAppPath, then url. The port is left out only when it is 80. A request
        /// on port 8080 gives scheme + host + ":8080" + app path + url, and an HTTPS request on 443
        /// still gets ":443".
        /// </summary>
        public static string GetFullUrl(string url)
        {
            string scheme = HttpContext.Current.Request.IsSecureConnection ? "https://" : "http://";
            if (HttpContext.Current.Request.Url.Port == 80)
            {
                return scheme + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
            }
            return scheme + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Fills the boxes only on the first request, so a postback does not overwrite what the
            // admin typed before btn_save_Click reads it.
            if (!Page.IsPostBack)
            {

                string url = GetFullUrl("wx/check_qywx_server_app.aspx");
                txt_url.Text = url;
                System.Data.DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");
                txt_token.Text = Helper.ReadConfigValue(dt, "Msg_Token").ToString();
                txt_aes.Text = Helper.ReadConfigValue(dt, "Msg_AESKey").ToString();

                cb_wx_notice.Checked = Helper.GetWebconfig("is_qywx_notice").ToString() == "1";
            }

        }

        protected void btn_save_Click(object sender, EventArgs e)
        {
            System.Data.DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");

            string[] nodes = new string[] { "Msg_Token", "Msg_AESKey" };
            string[] values = new string[] { txt_token.Text.Trim(), txt_aes.Text.Trim() };


            Helper.UpdateConfigValue("~/app_data/qywx_config.xml", dt, nodes, values);
            // Runs only after the XML update, so it happens once the new token and key are already
            // stored.
            QywxParam.DeleteToken();

            Helper.Result(this, "操作成功");


        }

        protected void btn_test_Click(object sender, EventArgs e)
        {
            string access_token = QywxParam.GetAppAccessToken();
            System.Threading.Thread.Sleep(1000);
            WxHelper.SendNotice(txt_toUser.Text, "您好，如果您能收到此消息，说明企业微信配置正确，详见 http://www.product-site.example");
            Helper.Result(this, "请查看企业微信里通知");
        }

        protected void cb_wx_notice_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the flag as soon as the box changes, without btn_save. Page_Load compares the
            // stored value with "1", so any other value shows as unchecked.
            Helper.UpdateWebconfig("is_qywx_notice", cb_wx_notice.Checked ? "1" : "0");

        }
    }
}
