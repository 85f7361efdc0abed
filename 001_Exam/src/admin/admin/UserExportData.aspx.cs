/*
 * Exports the user table to an .xlsx file. Page_Load picks a title and a query from the types
 * query value; only "users" is recognised, and any other value leaves sql empty. The button runs
 * that query and writes the first table to a new GUID-named file under ~/temp through
 * ExcelHelper.TableToExcel. The browser is then redirected to that file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;
using NPOI.XSSF.UserModel;

namespace Admin.Admin
{
    public partial class UserExportData : AdmBase
    {
        private string sql = "";
        private string title = "";
        private string types = "";
        /// <summary>
        /// Runs on every request, so the button's postback has sql set again before Button1_Click
        /// uses it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            types = Request.QueryString["types"];
            switch (types)
            {
                case "users":
                    title = "导出系统用户列表";
                    // The aliases give the same headers that UserImportData checks for. The extra
                    // empty 密码 column matches the optional password header that import reads.
                    sql = " select UID, UserName 用户名, displayName as 显示名, StaffCode as 员工号, Tel as 电话, fax 传真, email 邮件, Mobile as 私人手机, Title as 职务, Department 部门, sex as 性别, Company as 公司组织, intro as 自我简介, '' as 密码  from  users_users  order by uid asc ";
                    break;

            }

            lbl_title.Text = title;
            hf_sql.Value = sql;
        }

     

    
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(Server.MapPath("~/temp")))
            {
                Directory.CreateDirectory(Server.MapPath("~/temp"));
            }

            // The GUID name keeps concurrent exports from overwriting each other. The same
            // relative path is used both to write the file and as the redirect target.
            string exceltemp = "../temp/" + System.Guid.NewGuid().ToString()+".xlsx";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            ExcelHelper.TableToExcel(ds.Tables[0], exceltemp);
            Response.Redirect(exceltemp);
        }
    }
}
