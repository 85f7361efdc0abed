/*
 * Synchronizes users from a directory search into users_users. Do reads every user returned by
 * ADHelper.SearchAdUsers and inserts or updates each one by username over a single connection,
 * recording the names in array2. When the query string has del=1, it deletes users that the search
 * did not return. Finally it rebuilds users_dept from the distinct departments. It runs on page
 * load when from=exe, or from the tb_user button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Collections;

namespace oa.admin
{
    public class UserTb_ad : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbl_result;

        /// <summary>
        /// Filled by Do during the sync. Delete1 compares against it, so Delete1 must run after the
        /// loop in the same request.
        /// </summary>
        ArrayList array2 = new ArrayList();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["from"] == "exe")
            {
                Do();
                lbl_result.Text = "操作成功";
            }
        }

        protected void tb_user_Click(object sender, EventArgs e)
        {
            Do();
        }

        public void Do()
        {
            List<ADUserInfo> userlist = ADHelper.SearchAdUsers("");


            // 循环插入数据
            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandTimeout = 900;
            con.Open();
            try
            {
            foreach (ADUserInfo user in userlist)
            {

                array2.Add(user.Username);


                // The update branch leaves mobile out, so an existing user's mobile is only set
                // when the row is first inserted.
                cmd.CommandText = @"

                if(not exists( select * from users_users where username=@username ))
                begin  
                   INSERT INTO users_users(username,city,office,tel,fax,email,title,department,company,displayname,mobile)
                   values(@username,@city,@office,@tel,@fax,@email,@title,@department,@company,@displayname,@mobile) 
                end
 
                else
                begin
                  update users_users set city=@city,office=@office,tel=@tel,fax=@fax,email=@email,title=@title,department=@department,company=@company,displayname=@displayname where username=@username
                end
  
               ";
                cmd.Parameters.AddWithValue("@username", user.Username);
                cmd.Parameters.AddWithValue("@city", user.City);
                cmd.Parameters.AddWithValue("@office", user.Office);
                cmd.Parameters.AddWithValue("@tel", user.Tel);
                cmd.Parameters.AddWithValue("@fax", user.Fax);
                cmd.Parameters.AddWithValue("@email", user.Email);
                cmd.Parameters.AddWithValue("@title", user.Title);
                cmd.Parameters.AddWithValue("@department", user.Department);
                cmd.Parameters.AddWithValue("@company", user.Company);
                cmd.Parameters.AddWithValue("@displayname", user.DisplayName);
                cmd.Parameters.AddWithValue("@mobile", user.Mobile);

                cmd.ExecuteNonQuery();
                // Clears the parameters so the next user adds the same names to an empty
                // collection.
                cmd.Parameters.Clear();

            }
            }
            finally
            {
                con.Close();
            }


            // del=1 turns on removal of users that are no longer in the directory result.
            if (Request.QueryString["del"] == "1")
            {
                Delete1();
            }

            // Runs after any deletion, so departments held only by removed users drop out of
            // users_dept.
            ExeDept();



        }


        public void ExeDept()
        {
            // Truncates the table, then inserts the distinct Department values. Empty strings are
            // excluded, and so are nulls, because the != test is never true for null.
            string sql = @"
            truncate table users_dept
            insert into users_dept(catname)
            select distinct Department from users_users where  Department!='' 
            ";
            DBHelper.Instance.ExeNonquery(sql);


            // Removes both cache keys so the next read does not get the department data cached
            // before the rebuild.
            Cache.Remove("deptstring");
            Cache.Remove("dept");
        }



        public void Delete1()
        {
            DataSet ds = DBHelper.Instance.ExeDataSet(" select username from users_users ");
            ArrayList array1 = new ArrayList();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                array1.Add(dr["username"].ToString());
            }
            string[] a1 = (string[])array1.ToArray(typeof(string));
            string[] a2 = (string[])array2.ToArray(typeof(string));

            // Set difference using the default ordinal string comparison. For example, a1 {a, b,
            // c} and a2 {a, c} give {b}; a name that differs from the search result only in case
            // also counts as missing.
            var result = a1.Except(a2);

            // The '-1' and '-2' entries keep the IN list valid when result is empty. For {b} the
            // text becomes in ('-1', 'b', '-2'), with any single quotes in names doubled.
            string sql = " delete from users_users where username in ('-1'  ";

            foreach (string name in result)
            {
                sql += " ,'" + name.Replace("'", "''") + "'";
            }

            sql += ",  '-2' ) ";
            DBHelper.Instance.ExeNonquery(sql);


        }
    }


}
