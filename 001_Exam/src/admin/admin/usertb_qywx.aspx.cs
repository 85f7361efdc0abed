/*
 * Admin page that syncs departments and users from QywxParam into qywx_dept and users_users. It
 * follows the same pattern as UserTb_Dd, with four differences: the department list arrives in a
 * single call, stored paths drop the top-level name, users are placed by main_department, and
 * users_dept is rebuilt from the department names on user rows. Delete1 depends on array2 being
 * filled by ExeUser in the same request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace admin.admin
{
    public partial class UserTb_Qywx : System.Web.UI.Page
    {
        /// <summary>
        /// Scratch buffer written by GetDeptFullname and GetDeptname. FixDeptFullPath resets it for
        /// each row.
        /// </summary>
        public string name = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // With from=exe the sync runs on a plain GET request. The success text appears only if
            // Do returns without throwing.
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

            // ExeDept must run before FixDeptFullPath and ExeUser, because both read qywx_dept.
            // ExeUser must run before Delete1, because it fills array2.
            ExeDept();
            FixDeptFullPath();
            ExeUser();

            if (Request.QueryString["del"] == "1")
            {
                Delete1();
            }

            WxDeptIntoSys();

            Cache.Remove("pc_tree_qywx");

        }

        public void WxDeptIntoSys()
        {
            // Department names come from users_users.department, so only names stored on some user
            // row appear. That includes rows this sync did not touch, unless Delete1 has removed
            // them.
            string sql = @" truncate table users_dept ;
            insert into users_dept (catname) 
            select distinct department from users_users";
            DBHelper.Instance.ExeDataSet(sql);
        }

       
        /// <summary>
        /// 取企业的部门信息。
        /// </summary>
        public void ExeDept(bool isapp=true)
        {
            // The whole department list arrives in one call, so there is no recursion. The table
            // is truncated only after the fetch, so an exception in GetQywxDept leaves the old
            // rows in place.
            QywxDept[] depts = QywxParam.GetQywxDept(true);


            DBHelper.Instance.ExeNonquery("truncate table qywx_dept");

           



            StringBuilder strSql = new StringBuilder();

            string strDeptInfo = "";
            foreach (QywxDept dept in depts)
            {
                strDeptInfo = "";

                // Stores the server's order value in orderid; the other sync page writes 0 there.
                strDeptInfo = "insert into qywx_dept(deptid,deptname,parentid,orderid) values (" + dept.id + ",'" + (dept.name ?? "").Replace("'", "''") + "'," + dept.parentid + "," + dept.order + "); ";
                strSql.Append(strDeptInfo);



            }


            if (strSql.ToString() != "")
            {
                DBHelper.Instance.ExeNonquery(strSql.ToString());
            }

        }

        /// <summary>
        /// Performs the same upsert as the other sync page, with three differences: the department
        /// comes from main_department, null email and telephone are sent as DBNull, and each
        /// statement gets a 900-second timeout.
        /// </summary>
        public void ExeUser(bool isapp = true)
        {
            List<QywxUserdetail> users = QywxParam.GetQywxUser(isapp);

            DataSet qywxDeptDs = DBHelper.Instance.ExeDataSet("select deptid,deptname, fullpath from qywx_dept");

            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandTimeout = 900;

            con.Open();
            try
            {
            foreach (QywxUserdetail user in users)
            {
                // Collected so that Delete1 knows which usernames to keep.
                array2.Add(user.userid);
                string deptname = "";
                string fullpath = "";
                // A user whose main_department is not in qywx_dept is stored with an empty
                // department and path.
                DataRow[] rows = qywxDeptDs.Tables[0].Select("deptid=" + user.main_department);
                if (rows.Length > 0)
                {
                    deptname = rows[0]["deptname"].ToString();
                    fullpath = rows[0]["fullpath"].ToString();
                }
                cmd.CommandText = @"

                if(not exists( select * from users_users where username=@username ))
                begin  
                   insert into users_users(username,displayname,title,department,mobile,email,tel,oudept)
                   values(@username,@displayname,@title , @department,@mobile,@email,@tel,@oudept) 
                end 

                else

                begin
                    update users_users set 
displayname=@displayname,
title=@title,
mobile=@mobile,
email=@email,
tel=@tel,
department=@department,
oudept=@oudept 
   where username=@username 
      end 
               ";
                cmd.Parameters.AddWithValue("@username", user.userid);
                cmd.Parameters.AddWithValue("@displayname", user.name);
                cmd.Parameters.AddWithValue("@title", user.position);
                cmd.Parameters.AddWithValue("@department", deptname);
                cmd.Parameters.AddWithValue("@mobile", user.mobile);
                cmd.Parameters.AddWithValue("@email", (object)user.email ?? DBNull.Value );
                cmd.Parameters.AddWithValue("@tel", (object)user.telephone ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@oudept", fullpath);
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
            }
            }
            finally
            {
            con.Close();
            }
        }



        /// <summary>
        /// Builds paths like the other sync page, then cuts everything up to and including the
        /// first slash, which drops the top-level name. For example, root R, child A and grandchild
        /// B give "R/A/B/" for B, then "A/B/" after the cut, then "A/B". The root row itself goes
        /// from "R/" to an empty string.
        /// </summary>
        public void FixDeptFullPath()
        {
            DataSet deptDs = DBHelper.Instance.ExeDataSet("select * from qywx_dept");
            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();
            foreach (DataRow dr in deptDs.Tables[0].Rows)
            {
                name = "";
                string id = dr["id"].ToString();
                string deptid = dr["deptid"].ToString();
                string fullpath = GetDeptFullname(deptid, deptDs);
                if (fullpath.Contains("/"))
                     fullpath = fullpath.Substring(fullpath.IndexOf("/") + 1);

                if (fullpath.EndsWith("/"))
                {
                    fullpath = fullpath.Substring(0, fullpath.Length - 1);
                }
                cmd.CommandText = " update qywx_dept set fullpath='" + fullpath.Replace("'", "''") + "' where id=" + id + "";
                cmd.ExecuteNonQuery();

            }
            con.Close();
        }

        /// <summary>
        /// Uses the same parent walk as the other page: it prepends to the shared name field,
        /// returns that field, and stops when deptid is not found.
        /// </summary>
        public string GetDeptFullname(string deptid, DataSet dsDept)
        {
            DataView dv = new DataView(dsDept.Tables[0]);
            dv.RowFilter = "deptid=" + deptid;

            if (dv.Count > 0)
            {
                name = dv[0]["deptname"].ToString() + "/" + name;
                deptid = dv[0]["parentid"].ToString();
                GetDeptFullname(deptid, dsDept);
            }

            return name;


        }

        /// <summary>
        /// Sets name only on a match. Otherwise it returns the previous contents of name.
        /// </summary>
        public string GetDeptname(string deptid, DataSet dsDept)
        {
            DataView dv = new DataView(dsDept.Tables[0]);
            dv.RowFilter = "deptid=" + deptid;

            if (dv.Count > 0)
            {
                name = dv[0]["deptname"].ToString();

            }

            return name;


        }



        /// <summary>
        /// Removes users_users rows whose username is not in array2. '-1' and '-2' keep the IN list
        /// valid when it is otherwise empty. If GetQywxUser returned no users, every users_users
        /// row is deleted.
        /// </summary>
        public void Delete1()
        {
            DataSet ds = DBHelper.Instance.ExeDataSet(" select username from users_users ");
            ArrayList array1 = new ArrayList();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                array1.Add(dr["username"].ToString());
            }

            string[] a = array1.ToArray(typeof(string)) as string[];
            string[] b = array2.ToArray(typeof(string)) as string[];

            var c = a.Except(b);

            string str = " delete from users_users where username in ('-1'  ";
            foreach (string ss in c)
            {
                str = str + " ,'" + ss.Replace("'", "''") + "'";
            }
            str = str + ",  '-2' ) ";
            DBHelper.Instance.ExeNonquery(str);
        }

        /// <summary>
        /// Filled by ExeUser during the current request and read by Delete1.
        /// </summary>
        ArrayList array2 = new ArrayList();



    }
}
