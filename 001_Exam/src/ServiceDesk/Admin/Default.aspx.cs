/*
 * Admin home page. It shows the assembly version and the site's physical root path, and edits the
 * companyname setting through Helper.GetWebconfig and Helper.UpdateWebconfig.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ServiceDesk.Admin
{
    public class _Default : System.Web.UI.Page
    {
        protected Label lb_path;
        protected Label lt_copyright;
        protected TextBox txt_companyname;
        protected Button btn_companyname;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The version comes from the assembly that contains this code.
                this.lt_copyright.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                this.lb_path.Text = this.Request.MapPath("~/");
                txt_companyname.Text = Helper.GetWebconfig("companyname");

            }
           
        }

        protected void btn_companyname_Click(object sender, EventArgs e)
        {
            Helper.UpdateWebconfig("companyname", txt_companyname.Text);
            Helper.Result(this, "操作成功");
           
        }
    }
}
