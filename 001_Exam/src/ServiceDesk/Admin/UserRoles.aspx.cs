/*
 * Adds roles and deletes the ticked ones, refreshing the list after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Dotnet;

namespace ServiceDesk.Admin
{
    public partial class UserRoles : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack)
            {
                ScriptManager.RegisterStartupScript(Page, typeof(Page), "re_render", " chkAll(); reRender(); ", true);
                // Every postback drops the "role" cache entry, so the cached value is not reused
                // after an add or delete here.
                Cache.Remove("role");
            }
        }
        protected void btn_save_Click(object sender, EventArgs e)
        {
            string catname = txt_catname.Text;
            string roletype = txt_roletype.Text;


            SqlParameter[] sqlparam = new SqlParameter[2] { 
            new SqlParameter("@catname", catname), 
            new SqlParameter("@roletype",roletype)
             };
            // Name and type are passed as parameters rather than joined into the SQL. Only the
            // name box is cleared afterwards, so the type stays for the next entry.
            string sql = " insert into users_roles (rolename,roletype) values(@catname,@roletype); ";
            DBHelper.Instance.ExeNonquery(sql, sqlparam);

            txt_catname.Text = "";
            lv_lists.DataBind();
        }

        protected void btn_del_Click(object sender, EventArgs e)
        {
            // Uses the same filter as the user list: only integer entries of hf_ids are kept, and
            // an empty result skips the delete.
            string ids = string.Join(",", (Request["hf_ids"] ?? "").Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }));
            string sql = " delete from users_roles where id in (" + ids + ") ";
            if (ids.Length > 0)
                DBHelper.Instance.ExeNonquery(sql);

            lv_lists.DataBind();
        }
    }
}
