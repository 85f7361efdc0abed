/*
 * Lists users with a department filter and deletes the ones ticked on the page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Dotnet;

namespace ServiceDesk.Admin
{
    public partial class UserLists : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                UsersHelper.BindDept(ddl_dept, true);
            }
            if (Page.IsPostBack)
            {
                // Registered through ScriptManager, so the client script also runs after partial
                // UpdatePanel postbacks.
                ScriptManager.RegisterStartupScript(Page, typeof(Page), "re_render", " chkAll(); reRender(); fixPop();", true);
            }
        }


        protected void btn_del_Click(object sender, EventArgs e)
        {
            // Keeps only the entries of hf_ids that parse as integers, e.g. " 3, x,5" becomes
            // "3,5". When none remain, no delete runs.
            string ids = string.Join(",", (Request["hf_ids"] ?? "").Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }));
            string sql = " delete from users_users where uid in (" + ids + ") ";
            if (ids.Length > 0)
                DBHelper.Instance.ExeNonquery(sql);
            lv_lists.DataBind();
        }

        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
            // AffectedRows here is the number of rows the select returned.
            lbl_total.Text = e.AffectedRows.ToString();
        }
    }
}
