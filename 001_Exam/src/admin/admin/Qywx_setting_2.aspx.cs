/*
 * Admin settings page for the is_qywx_notice flag. On first load the checkbox is checked when the
 * stored value is "1". Saving writes "1" or "0" back and then calls QywxParam.DeleteToken. The
 * test button asks QywxParam for an app access token and sends a sample notice through WxHelper to
 * the user named in txt_toUser.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;

namespace Admin.Admin
{
    public partial class Qywx_setting_2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                cb_wx_notice.Checked = Helper.GetWebconfig("is_qywx_notice").ToString() == "1";
            }
        }

        protected void btn_save_Click(object sender, EventArgs e)
        {
            Helper.UpdateWebconfig("is_qywx_notice", cb_wx_notice.Checked?"1":"0");

            // DeleteToken runs on every save, whether the flag was turned on or off.
            QywxParam.DeleteToken();


            Helper.Result(this, "操作成功");
        }

        protected void btn_test_Click(object sender, EventArgs e)
        {
            string token = QywxParam.GetAppAccessToken();

            
           string errmsg= WxHelper.SendNotice(txt_toUser.Text,  "您好，如果您能收到此消息，说明企业微信配置正确，详见 <a href=http://www.helpdesk.example>helpdesk.example</a>");

            Helper.Result(this, "请查看企业微信里通知");
        }
    }
}
