/*
 * Syncs every users_users row into exam_users, keyed by staffcode. The users_users username is
 * stored as staffcode, the display name as username and the department as dept. Unlike the
 * password import page, existing rows are updated with the current name and department. No
 * password is written.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace exam.tech
{
    public class Import_Stud : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            string sql = " select displayname, username, department from users_users ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();
            try
            {

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string displayname = dr["displayname"].ToString();
                string department = dr["department"].ToString();
                string username = dr["username"].ToString();

                // The same command text is set on every pass. The parameter collection is cleared
                // next, so it holds just these three values.
                cmd.CommandText = " if(not exists( select * from exam_users where staffcode=@staffcode)) begin insert into exam_users(username,staffcode,dept)values (@username,@staffcode,@dept) end else begin   update exam_users set username=@username,dept=@dept where staffcode=@staffcode end  ";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@staffcode", username);
                cmd.Parameters.AddWithValue("@username", displayname);
                cmd.Parameters.AddWithValue("@dept", department);
                cmd.ExecuteNonQuery();
            }
            }
            finally
            {
                // Closes the connection even if a row fails. Rows processed before the failure
                // stay written.
                con.Close();
            }

            Helper.Result(this, "操作成功");





        }
    }
}
