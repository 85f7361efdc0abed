/*
 * Imports users from an uploaded Excel sheet into exam_users. The upload is checked, saved under
 * temp with a timestamp name, and read into a DataTable. The rows are then bulk-copied inside one
 * transaction, optionally after the table is emptied.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using Dotnet;

namespace Vote.Admin
{
    public partial class Vote_Users_Imports : System.Web.UI.Page
    {


        /// <summary>
        /// Holds pairs of destination column and Excel header. It is filled in btnUpload_Click
        /// before BuckCopy reads it.
        /// </summary>
        List<string[]> list = new List<string[]>();
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void btnUpload_Click(object sender, EventArgs e)
        {
            list.Add(new string[2] { "username", "姓名" });
            list.Add(new string[2] { "staffcode", "员工号" });
            list.Add(new string[2] { "dept", "部门" });
            list.Add(new string[2] { "pwd", "密码" });

            if (!Directory.Exists(Server.MapPath("../temp")))
            {
                Directory.CreateDirectory(Server.MapPath("../temp"));
            }

            string fileExt = Path.GetExtension(this.fudExcel.PostedFile.FileName);
            // The extension is compared case-insensitively, so ".XLSX" passes.
            if (!string.Equals(fileExt, ".xls", StringComparison.OrdinalIgnoreCase) && !string.Equals(fileExt, ".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                Helper.Result(this, "请上传Excel文件");
                return;
            }

            string path = "../temp/" + DateTime.Now.ToString("yyyyMMddHHmmss") + fileExt;
            fudExcel.SaveAs(Server.MapPath(path));

            DataTable dt = ExcelHelper.ExcelToTable(path);


            BuckCopy("exam_users", dt, cb_del.Checked);

            Helper.Result(this, "导入成功");
        }

        /// <summary>
        /// The sheet must have the four headers in list, and only those columns are copied.
        /// </summary>
        public void BuckCopy(string strTableName, DataTable dtData, bool clearFirst = false)
        {

            string strConn = Helper.GetCon("connectionString");

            using (SqlConnection conn = new SqlConnection(strConn))
            {
                conn.Open();
                // Truncate and copy share the transaction. If WriteToServer throws, Commit is
                // skipped and disposing the transaction rolls both back, so an emptied table is
                // restored.
                using (SqlTransaction tran = conn.BeginTransaction())
                {
                    if (clearFirst)
                    {
                        using (SqlCommand cmd = new SqlCommand(" truncate table " + strTableName + " ", conn, tran))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }

                    // KeepIdentity writes identity values from the source instead of letting the
                    // server assign them.
                    using (SqlBulkCopy bulk = new SqlBulkCopy(conn, SqlBulkCopyOptions.KeepIdentity, tran)) //实例化插入类，以及保存标识符
                    {
                        bulk.DestinationTableName = strTableName; //制定表名
                        for (int i = 0; i < list.Count; i++)
                        {
                            // The source is the Excel header, e.g. "姓名", and the destination is
                            // the table column, e.g. "username".
                            bulk.ColumnMappings.Add(list[i][1], list[i][0]);    //指定字段对应关系
                        }
                        bulk.WriteToServer(dtData);                  //写入SQL Server
                        bulk.Close();
                    }
                    tran.Commit();
                }
            }
        }
    }
}
