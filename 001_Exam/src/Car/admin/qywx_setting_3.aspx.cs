/*
 * Admin page that shows the full URL of wx/check_qywx_server.aspx and edits the Event_Token and
 * Event_AESKey entries in app_data/qywx_config.xml.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
namespace Car.admin
{
    public class qywx_setting_3 : System.Web.UI.Page
    {
        protected TextBox txt_url;
        protected TextBox txt_token;
        protected TextBox txt_aes;
        protected Button btn_save;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The URL is rebuilt from the site address on each first load; the save handler
                // never writes it.
                string url = Helper.GetFullUrl("wx/check_qywx_server.aspx");
                this.txt_url.Text = url;
                DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");
                this.txt_token.Text = Helper.ReadConfigValue(dt, "Event_Token").ToString();
                this.txt_aes.Text = Helper.ReadConfigValue(dt, "Event_AESKey").ToString();
            }
        }
        protected void btn_save_Click(object sender, EventArgs e)
        {
            DataTable dt = Helper.ReadConfigXml("~/app_data/qywx_config.xml");
            string[] k = new string[] { "Event_Token", "Event_AESKey"};
            string[] v = new string[] {
                this.txt_token.Text.Trim(),
                this.txt_aes.Text.Trim()
            };
            // Keys and values are paired by position in the two arrays, and the trimmed box text
            // is what gets stored.
            Helper.UpdateConfigValue("~/app_data/qywx_config.xml", dt, k, v);
            // QywxParam.DeleteToken runs only after the new values have been written.
            QywxParam.DeleteToken();

            Helper.Result(this, "操作成功");
        }
    }
}
