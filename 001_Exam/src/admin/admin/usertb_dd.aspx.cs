/*
 * Admin page that copies remote departments and users into local tables. Do runs the steps in a
 * fixed order: it empties dd_dept and refills it by walking departments recursively from id 1,
 * then computes each row's fullpath. It then upserts users into users_users using those paths, and
 * with del=1 deletes local users that were not returned. Finally it rebuilds users_dept and clears
 * the cached tree. Delete1 relies on array2, which ExeUser fills, and the name field is shared
 * scratch state for the path recursion.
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
    public partial class UserTb_Dd : System.Web.UI.Page
    {
        public string name = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // With from=exe the sync runs on a plain GET request, without a button postback. The
            // success text is set only if Do returns without throwing.
            if (Request.QueryString["from"] == "exe")
            {
                Do();
                lbl_result.Text = "操作成功";
            }

        }

        /// <summary>
        /// Runs the same sync as the from=exe path but leaves lbl_result unchanged.
        /// </summary>
        protected void tb_user_Click(object sender, EventArgs e)
        {
            Do();

        }

        public void Do()
        {

            // dd_dept is emptied before ExeDept inserts, so the table holds only the departments
            // found in this run.
            DBHelper.Instance.ExeNonquery("truncate table dd_dept");
            ExeDept(1);
            FixDeptFullPath();
            ExeUser();

            if (Request.QueryString["del"] == "1")
            {
                Delete1();
            }

            DdDeptIntoSys();

            Cache.Remove("pc_tree_dd");

        }

        /// <summary>
        /// Replaces users_dept with one row per distinct department name in dd_dept. Two
        /// departments with the same name therefore collapse into a single row. ExeDataSet is used
        /// here to run statements that return no rows.
        /// </summary>
        public void DdDeptIntoSys()
        {
            string sql = @" truncate table users_dept ;
            insert into users_dept (catname) 
            select distinct deptname from dd_dept";
            DBHelper.Instance.ExeDataSet(sql);
        }



        /// <summary>
        /// Fetches all users through GetDdUser and uses each user's first dept_id_list entry to
        /// look up deptname and fullpath in dd_dept. It then runs an insert-or-update keyed on
        /// username over one open connection. A user whose first department is not in dd_dept is
        /// stored with an empty department and path. An empty dept_id_list throws.
        /// </summary>
        public void ExeUser()
        {
            //   调用钉钉。
            List<Dd.DdUserdetail> users = Dd.DdParam.GetDdUser();

            DataSet ddDeptDs = DBHelper.Instance.ExeDataSet("select deptid,deptname, fullpath from dd_dept");
            string k = "";
            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;

            con.Open();
            try
            {
            foreach (Dd.DdUserdetail user in users)
            {
                // Records every fetched userid in array2, which Delete1 later uses as the list of
                // users to keep.
                array2.Add(user.userid);
                string deptname = "";
                string fullpath = "";
                DataRow[] rows = ddDeptDs.Tables[0].Select("deptid=" + user.dept_id_list[0]);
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
                cmd.Parameters.AddWithValue("@title", user.title);
                cmd.Parameters.AddWithValue("@department", deptname);
                cmd.Parameters.AddWithValue("@mobile", user.mobile);
                // Only email is mapped from null to an empty string. Null in any other value
                // leaves that parameter unset, and SqlClient reports an error when the command
                // runs.
                cmd.Parameters.AddWithValue("@email", user.email ?? "");
                cmd.Parameters.AddWithValue("@tel", user.telephone);
                cmd.Parameters.AddWithValue("@oudept", fullpath);
                cmd.ExecuteNonQuery();
                // The same SqlCommand is reused for every user, so its parameters must be cleared
                // before the next user adds them again.
                cmd.Parameters.Clear();
            }
            }
            finally
            {
                con.Close();
            }
        }


        /// <summary>
        /// Holds only the most recent GetDdDept result, and each recursive ExeDept call overwrites
        /// it. The caller's foreach still finishes its own array, because it took the array
        /// reference before the loop began.
        /// </summary>
        private Dd.DdDept[] depts = null;

        /// <summary>
        /// 取钉钉部门
        /// </summary>
        public void ExeDept(int i)
        {
            // Walks the tree depth-first: each department's children are fetched and inserted
            // through the recursive call before this level's batch runs, so deeper levels reach
            // the table first. Recursion stops at a department whose request returns a null or
            // empty result. orderid is always written as 0.
            depts = Dd.DdParam.GetDdDept(i);
            if (depts == null)
                return;

            StringBuilder strSql = new StringBuilder();

            string strDeptInfo = "";
            foreach (Dd.DdDept dept in depts)
            {
                strDeptInfo = "";

                // Single quotes in names are doubled before the name goes into the SQL literal.
                // Ids are integers and are written directly.
                strDeptInfo = "insert into dd_dept(deptid,deptname,parentid,orderid) values (" + dept.dept_id + ",'" + (dept.name ?? "").Replace("'", "''") + "'," + dept.parent_id + ",0); ";
                strSql.Append(strDeptInfo);
                ExeDept(dept.dept_id);



            }


            if (strSql.ToString() != "")
            {
                DBHelper.Instance.ExeNonquery(strSql.ToString());
            }
        }



        /// <summary>
        /// For each dd_dept row, builds a slash-separated path from the root down by following
        /// parentid links in the loaded DataSet. It trims the trailing slash and writes the path
        /// back by row id. For example, A (deptid 1) holding B (deptid 2, parent 1) gives B "A/B/",
        /// trimmed to "A/B". name is reset before each row because GetDeptFullname prepends to it.
        /// </summary>
        public void FixDeptFullPath()
        {
            DataSet deptDs = DBHelper.Instance.ExeDataSet("select * from dd_dept");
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
                if (fullpath.EndsWith("/"))
                {
                    fullpath = fullpath.Substring(0, fullpath.Length - 1);
                }
                cmd.CommandText = " update dd_dept set fullpath='" + fullpath.Replace("'", "''") + "' where id=" + id + "";
                cmd.ExecuteNonQuery();

            }
            con.Close();
        }

        /// <summary>
        /// Prepends the found department's name and a slash to the name field, then moves to the
        /// parent, and stops when no row has the requested deptid. It returns the field, not the
        /// recursive call's result. That works only because every level writes to the same field. A
        /// parentid cycle would recurse without end.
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
        /// Sets name only when the deptid is found. Otherwise it returns whatever name already
        /// held.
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
        /// Deletes every users_users row whose username was not among the userids collected by
        /// ExeUser in this request. '-1' and '-2' sit at both ends of the IN list, so the SQL stays
        /// valid when there is nothing to delete. If ExeUser returned no users, array2 is empty and
        /// every users_users row is deleted.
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
        /// Filled by ExeUser and read by Delete1. ASP.NET creates a new page instance for each
        /// request, so this list starts empty every time.
        /// </summary>
        ArrayList array2 = new ArrayList();



    }
}
