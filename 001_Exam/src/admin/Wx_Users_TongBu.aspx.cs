/*
 * Replaces the contents of qywx_users with the member list returned by QywxParam.GetQywxUser. It
 * is triggered by the from=exe query value or by the button. A null list changes nothing.
 * Otherwise the table is truncated, and each member is inserted through one parameterized command
 * reused on one open connection. Each insert is skipped if that username already exists, so when
 * the list repeats a userid, the first entry is kept.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.SqlClient;
using NPOI.HSSF.UserModel;

namespace Admin
{
    public partial class Wx_Users_TongBu : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["from"] == "exe")
            {
                ExeUser();
            }
           

        }

        public void ExeUser(bool isapp = true)
        {
            List<QywxUserdetail> ws = null;
            if (isapp)
            {
                ws = QywxParam.GetQywxUser(isapp);
            }
            else
            {
                ws = QywxParam.GetQywxUser(false);
            }
            if (ws == null)
            {

            }
            else
            {
                DBHelper.Instance.ExeNonquery("truncate table qywx_users");

                string sql_users = "";
                // One connection and one command serve the whole loop. Parameters are cleared at
                // the start of each pass so the same names can be added again.
                SqlConnection sc = new SqlConnection(Helper.GetCon());
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sc;

                sc.Open();
                foreach (QywxUserdetail dr in ws)
                {
                    sql_users = " if(not exists (select  * from qywx_users where username=@username) )  begin insert into qywx_users (username,displayname,title,deptid,mobile,email,tel) values "
                                + "(@username,@displayname,@title,@deptid,@mobile,@email,@tel) end ;";

                    cmd.CommandText = sql_users;
                    cmd.Parameters.Clear();
                    // Null text fields become empty strings before they are bound.
                    cmd.Parameters.AddWithValue("@username", dr.userid ?? "");
                    cmd.Parameters.AddWithValue("@displayname", dr.name ?? "");
                    cmd.Parameters.AddWithValue("@title", dr.position ?? "");
                    // Only the first entry of the member's department list is stored as deptid.
                    cmd.Parameters.AddWithValue("@deptid", dr.department[0]);
                    cmd.Parameters.AddWithValue("@mobile", dr.mobile ?? "");
                    cmd.Parameters.AddWithValue("@email", dr.email ?? "");
                    cmd.Parameters.AddWithValue("@tel", dr.telephone ?? "");
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        // On failure the connection is closed and the original exception is
                        // rethrown. Rows inserted before the failing one stay in the table.
                        sc.Close();
                        throw;
                    }
                }
                sc.Close();
            }
        }


     


       

        protected void Button1_Click(object sender, EventArgs e)
        {
            ExeUser();
            Helper.Result(this, " 操作成功");
        }
    }
}
