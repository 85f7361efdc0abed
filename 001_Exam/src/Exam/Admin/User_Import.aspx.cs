/*
 * Page that copies every users_users row into exam_users. The users_users username becomes
 * staffcode, the display name becomes exam_users.username, and the department becomes dept. Every
 * inserted row gets the password typed in txt_pwd. Rows whose staffcode already exists are left
 * untouched, so running it again only adds new users.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace exam.admin
{
    public class User_Import : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txt_pwd;
        protected System.Web.UI.WebControls.Button btn_import;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btn_import_Click(object sender, EventArgs e)
        {
            string sql = @" select displayname, username,department from users_users ";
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
                string username = dr["username"].ToString();
                string dept = dr["department"].ToString();
                // One shared starting password for every newly inserted user; existing exam_users
                // rows keep theirs.
                string pwd = txt_pwd.Text;
                sql = " if(not exists(select * from exam_users where staffcode=@staffcode)) begin insert into  exam_users (username,staffcode,dept,pwd) values (@username,@staffcode,@dept,@pwd) end ";
                cmd.CommandText = sql;
                // Clears the collection before adding, so each iteration sends exactly these four
                // parameters.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@staffcode", username);
                cmd.Parameters.AddWithValue("@username", displayname);
                cmd.Parameters.AddWithValue("@dept", dept);
                cmd.Parameters.AddWithValue("@pwd", pwd ?? "");
                cmd.ExecuteNonQuery();
            }

            }
            finally
            {
                // Closes the connection in finally, so a failing row still releases it. Earlier
                // rows stay inserted.
                con.Close();
            }


            Helper.Result(this, "操作成功");


        }
    }
}
