/*
 * Admin page for the base corp credentials. On first load it fills five text boxes from
 * qywx_config.xml: CorpID, Secret, AgentId, AppSecret and Auto_Login_URL. It also shows the
 * auto-login callback address built by GetFullUrl and the current host for the admin to copy.
 * Saving writes the five trimmed values back to the same file and then calls
 * QywxParam.DeleteToken.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.admin
{
    public class qywx_setting_1 : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txt_corpid;
        protected System.Web.UI.WebControls.TextBox txt_secret;
        protected System.Web.UI.WebControls.TextBox txt_agentId;
        protected System.Web.UI.WebControls.TextBox txt_appSecret;
        protected System.Web.UI.WebControls.TextBox txt_return_url;
        protected System.Web.UI.WebControls.Label lbl_return_url;
        protected System.Web.UI.WebControls.Label lbl_url2;
        protected System.Web.UI.WebControls.TextBox lbl_host;
        protected System.Web.UI.WebControls.TextBox lbl_host2;
        protected System.Web.UI.WebControls.Button btn_save;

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
            if (!Page.IsPostBack)
            {
                System.Data.DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");
                txt_corpid.Text = Helper.ReadConfigValue(dt, "CorpID").ToString();
                txt_secret.Text = Helper.ReadConfigValue(dt, "Secret").ToString();
                txt_agentId.Text = Helper.ReadConfigValue(dt, "AgentId").ToString();
                txt_appSecret.Text = Helper.ReadConfigValue(dt, "AppSecret").ToString();
                txt_return_url.Text = Helper.ReadConfigValue(dt, "Auto_Login_URL").ToString();

                // The chained assignment gives both labels the same absolute address of
                // wx/AutoLogin_Qywx.aspx.
                lbl_url2.Text = lbl_return_url.Text = GetFullUrl("wx/AutoLogin_Qywx.aspx");

                string host = HttpContext.Current.Request.Url.Host;
                string host1 = HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port;
                // Same port rule as GetFullUrl. Host "a.b" on port 8080 gives "a.b:8080", and on
                // port 80 gives just "a.b".
                lbl_host.Text = HttpContext.Current.Request.Url.Port == 80 ? host : host1;
                lbl_host2.Text = lbl_host.Text;

            }
        }


        protected void btn_save_Click(object sender, EventArgs e)
        {
            System.Data.DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");

            // nodes and values are paired by index, so both arrays must keep the same length and
            // order when a setting is added.
            string[] nodes = new string[] { "CorpID", "Secret", "AgentId", "AppSecret", "Auto_Login_URL" };
            string[] values = new string[] { txt_corpid.Text.Trim(), txt_secret.Text.Trim(), txt_agentId.Text.Trim(), txt_appSecret.Text.Trim(), txt_return_url.Text.Trim() };


            Helper.UpdateConfigValue("~/app_data/qywx_config.xml", dt, nodes, values);
            // Called only after the new credentials are written to the XML file.
            QywxParam.DeleteToken();


            Helper.Result(this, "操作成功");




        }
    }
}
