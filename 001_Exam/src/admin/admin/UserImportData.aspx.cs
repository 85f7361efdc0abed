/*
 * Imports users from an uploaded Excel file into users_users. For types=users, Page_Load sets the
 * title and a header-to-column map. The button saves the upload under ~/temp, reads it with
 * ExcelHelper.ExcelToTable, and checks that every required header is present. If cb_del is
 * checked, it wipes the users and their role links and then recreates the admin account with the
 * administrators role. Each row is then inserted or updated by username over a single connection.
 * Afterwards every user with a null password gets one fixed stored value, and the message shown
 * depends on whether the wipe ran.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using NPOI.HSSF.UserModel;

namespace Admin.Admin
{
    public partial class UserImportData : AdmBase
    {
        private string title = "";
        private string types = "";
        private string tablename = "";
        /// <summary>
        /// Pairs of {database column, spreadsheet header}, filled only for types=users; BuckCopy1
        /// reads it to build its column mappings.
        /// </summary>
        private List<string[]> list = new List<string[]>();
        protected void Page_Load(object sender, EventArgs e)
        {
            types = Request.QueryString["types"];
            switch (types)
            {
                case "users":
                    title = "导入用户数据";
                    tablename = "users_users";

                    list.Add(new string[] { "uid", "UID" });
                    list.Add(new string[] { "username", "用户名" });
                    list.Add(new string[] { "displayname", "显示名" });
                    list.Add(new string[] { "StaffCode", "员工号" });
                    list.Add(new string[] { "Tel", "电话" });
                    list.Add(new string[] { "fax", "传真" });
                    list.Add(new string[] { "email", "邮件" });
                    list.Add(new string[] { "Title", "职务" });
                    list.Add(new string[] { "Department", "部门" });
                    list.Add(new string[] { "mobile", "私人手机" });
                    list.Add(new string[] { "sex", "性别" });
                    list.Add(new string[] { "Company", "公司组织" });
                    list.Add(new string[] { "intro", "自我简介" });
                    break;
            }

            hf_tablename.Value = tablename;
            lbl_title.Text = title;

        }

    

       

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Creates ~/temp on demand; the upload is saved there.
            if (!Directory.Exists(Server.MapPath("~/temp")))
            {
                Directory.CreateDirectory(Server.MapPath("~/temp"));
            }

            string sql = "";
            string exceltemp = "";
            // With no file posted the handler does nothing and shows no message.
            if (FileUpload1.HasFile)
            {
                //文件保存
                string ext = Path.GetExtension(FileUpload1.PostedFile.FileName).ToLower();
                // The extension is lower-cased first, so ".XLSX" passes; any other extension stops
                // before the file is saved.
                if (ext != ".xls" && ext != ".xlsx")
                {
                    Helper.Result(this, "只支持Excel文件(.xls/.xlsx)");
                    return;
                }
                // A GUID name keeps concurrent uploads apart. The relative path is mapped for
                // saving and passed unmapped to ExcelToTable.
                exceltemp = "../temp/" + System.Guid.NewGuid().ToString() + ext;
                FileUpload1.SaveAs(Server.MapPath(exceltemp));

                DataTable dt = ExcelHelper.ExcelToTable(exceltemp);
                // Every header except 密码 is required. A missing one stops the import before
                // anything is deleted or written; 密码 is optional and checked per row later.
                foreach (string c in new string[] { "用户名", "显示名", "员工号", "电话", "传真", "邮件", "职务", "部门", "私人手机", "性别", "公司组织", "自我简介" })
                {
                    if (!dt.Columns.Contains(c))
                    {
                        Helper.Result(this, "导入文件缺少列：" + c);
                        return;
                    }
                }


                // Wipe path: role links and users are truncated first, so the batch below has to
                // restore an admin login.
                if (cb_del.Checked)
                {
                    DBHelper.Instance.ExeNonquery(" truncate table  users_usersinroles; truncate table users_users ");
                    // Inserts admin when it is missing, otherwise resets its stored password. It
                    // then looks up the admin uid and adds the administrators link only if that
                    // link is absent, so running the batch twice still leaves one link.
                    sql = @"
                        declare @uid int 
                        declare @username nvarchar(50)  
                        set @username='admin' 

                        if(not exists(select * from users_users where username=@username))
                            begin 
                              insert into users_users(username,Password)values(@username,'CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C')
                            end
                        else
                            begin
                              update users_users set Password='CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C' where username=@username
                            end


                        select @uid=uid from users_users where username=@username

                        if(not exists(select * from users_usersinroles where  uid=@uid and rolename='administrators'))
                        begin
                          insert into users_usersinroles(uid,rolename)values(@uid,'administrators')
                        end
                    ";
                    DBHelper.Instance.ExeNonquery(sql);
                }


                using (SqlConnection sc = new SqlConnection(Helper.GetCon()))
                {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sc;
                // 900 seconds allows for a long file, since every row is its own round trip on
                // this connection.
                cmd.CommandTimeout = 900;
                sc.Open();
                
                string username = "";
                string pwd = "";
                foreach (DataRow dr in dt.Rows)
                {
                    // The username is trimmed only for the blank check; @username below is bound
                    // to the untrimmed cell. A file without a 密码 column gives every row an empty
                    // pwd.
                    username = dr["用户名"].ToString().Trim();
                    pwd = dt.Columns.Contains("密码") ? dr["密码"].ToString().Trim() : "";

                    // Rows with a blank username are skipped and send no command.
                    if(username!="")
                    {
                        if(pwd!="")
                        {
                            // The stored value is Helper.Encrypt of the cell text. This parameter
                            // is cleared together with the others after each execute.
                            cmd.Parameters.AddWithValue("@password", Helper.Encrypt(pwd));

                            // With a password, a new username is inserted and an existing one is
                            // updated, password included.
                            cmd.CommandText=@"

                if(not exists( select * from users_users where username=@username ))
                begin  
                   INSERT INTO users_users(username,displayname,staffcode,tel,fax,email,title,department,mobile, sex,company,intro,password)
                   values(@username,@displayname,@staffcode,@tel,@fax,@email,@title,@department,@mobile,@sex,@company,@intro,@password) 
                end
 
                else
                begin
                  update users_users set displayname=@displayname, password=@password, staffcode=@staffcode,tel=@tel,fax=@fax, email=@email,title=@title, department=@department,mobile=@mobile, sex=@sex, company=@company, intro=@intro where username=@username
                end
  
               ";
                        }
                        else
                        {
                            // Without a password, the same insert-or-update runs but leaves an
                            // existing password untouched. New rows get no password here, and the
                            // later null-password update fills them.
                            cmd.CommandText = @"

                if(not exists( select * from users_users where username=@username ))
                begin  
                   INSERT INTO users_users(username,displayname,staffcode,tel,fax,email,title,department,mobile, sex,company,intro)
                   values(@username,@displayname,@staffcode,@tel,@fax,@email,@title,@department,@mobile,@sex,@company,@intro) 
                end
 
                else
                begin
                  update users_users set displayname=@displayname, staffcode=@staffcode,tel=@tel,fax=@fax, email=@email,title=@title, department=@department,mobile=@mobile, sex=@sex, company=@company, intro=@intro where username=@username
                end
  
               ";
                        }

                        
                        // Cells are bound as objects, so a DBNull cell is sent as SQL NULL.
                        cmd.Parameters.AddWithValue("@username", dr["用户名"]);
                        cmd.Parameters.AddWithValue("@displayname", dr["显示名"]);
                        cmd.Parameters.AddWithValue("@staffcode", dr["员工号"]);
                        cmd.Parameters.AddWithValue("@tel", dr["电话"]);
                        cmd.Parameters.AddWithValue("@fax", dr["传真"]);
                        cmd.Parameters.AddWithValue("@email", dr["邮件"]);
                        cmd.Parameters.AddWithValue("@title", dr["职务"]);
                        cmd.Parameters.AddWithValue("@department", dr["部门"]);
                        cmd.Parameters.AddWithValue("@mobile",dr["私人手机"]);
                        cmd.Parameters.AddWithValue("@sex", dr["性别"]);
                        cmd.Parameters.AddWithValue("@company", dr["公司组织"]);
                        cmd.Parameters.AddWithValue("@intro", dr["自我简介"]);
                        cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                    }

                   
                }


                sc.Close();
                }

                // Runs after all rows, giving every user still without a password the same fixed
                // stored value, e.g. new rows from the no-password branch.
                sql = " update users_users set password='CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C' where password is null ";
                DBHelper.Instance.ExeNonquery(sql);

                // The message depends on cb_del, matching whether the wipe and admin re-creation
                // ran.
                if (cb_del.Checked)
                {
                    Helper.Result(this, "导入清空了管理员管理员账户，系统将自动建立admin并重置其密码为123456");
                }
                else
                {
                    Helper.Result(this, "操作成功，如果新用户未设置密码，系统将统一重置为123456");
                }
                
            }
          

        }
        /// <summary>
        /// Bulk-copies dtData into strTableName, mapping each spreadsheet header in list to its
        /// column. KeepIdentity writes the source UID values instead of letting the table generate
        /// them. The method relies on Page_Load having filled list; with no mappings, SqlBulkCopy
        /// matches columns by position.
        /// </summary>
        public void BuckCopy1(string strTableName, DataTable dtData)
        {
            string ConStr = Helper.GetCon("connectionString");
            DataTable dt = new DataTable();
            using (SqlBulkCopy sbc = new SqlBulkCopy(ConStr, SqlBulkCopyOptions.KeepIdentity))
            {
                sbc.DestinationTableName = strTableName;
                for (int i = 0; i < list.Count; i++)
                {
                    sbc.ColumnMappings.Add(list[i][1], list[i][0]);
                }
                sbc.WriteToServer(dtData);
                sbc.Close();
            }
        }
    }
}
