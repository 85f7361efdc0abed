/*
 * Admin settings page for the is_dd_notice flag. On first load the checkbox is checked when the
 * stored value is "1". Saving writes "1" or "0" back and then calls Dd.DdParam.DeleteToken. The
 * test button sends a sample notice to the user named in txt_toUser; the text includes the current
 * minutes and seconds, so repeated tests are easy to tell apart.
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
    public partial class DingTalk_Setting_2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                cb_wx_notice.Checked = Helper.GetWebconfig("is_dd_notice").ToString() == "1";
            }
        }

        protected void btn_save_Click(object sender, EventArgs e)
        {
            Helper.UpdateWebconfig("is_dd_notice", cb_wx_notice.Checked ? "1" : "0");

            // DeleteToken runs on every save, whether the flag was turned on or off.
            Dd.DdParam.DeleteToken();

            Helper.Result(this, "操作成功");
        }

        protected void btn_test_Click(object sender, EventArgs e)
        {
            string errmsg = Dd.DdHelper.SendNotice(txt_toUser.Text, "示例Helpdesk测试", "您好，如果您能收到此消息，说明钉钉配置正确，发送 "+DateTime.Now.ToString("mm:ss"), "Helpdesk", "http://www.helpdesk.example");


           
            Helper.Result(this, "请到钉钉里查看通知");
        }
    }
}
