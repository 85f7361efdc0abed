/*
 * Imports student records from an Excel upload. PackageSaveFile stores the uploaded file on the
 * server and returns the stored name or "fail". ExcelSheetName lists the workbook's sheets.
 * bachInsert writes the rows of a DataTable into the Person table inside a caller-owned
 * SqlTransaction. Each row passes through InsertsStu, which maps Chinese column headers onto a
 * PersonInfo, and then through execInsert, which turns an exception into false so the loop keeps
 * going.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using Microsoft.ApplicationBlocks.Data;

namespace Exam.Modules.DAL
{
    /// <summary>
    /// DataExcalIn 的摘要说明。
    /// </summary>
    public class DataExcalIn
    {
        public DataExcalIn()
        {

        }
       
        #region 保存Excel文件到服务器
        /// <summary>
        /// 保存Excel文件到服务器。
        /// </summary>
        public string PackageSaveFile(HtmlInputFile hifile, string strAbsolutePath)
        {

            string fileName = "";
            string FileType = "";
            string FakeName = "";
            string ReturnName;
            // An empty client file name means no file was chosen, so nothing is written and "fail"
            // is returned.
            if (hifile.PostedFile.FileName != string.Empty)
            {
                fileName = hifile.PostedFile.FileName;
                // The extension runs from the last dot onward, dot included, so "class.2008.xls"
                // gives ".xls".
                FileType = fileName.Substring(fileName.LastIndexOf("."));
                // Every upload is stored as "111" plus that extension, e.g. "111.xls", and that
                // name is what the caller gets back.
                FakeName = "111" + FileType;

                if (strAbsolutePath.LastIndexOf("\\") == strAbsolutePath.Length)
                {
                    try
                    {
                        hifile.PostedFile.SaveAs(strAbsolutePath + FakeName);
                        ReturnName = FakeName;
                    }
                    catch
                    {
                        ReturnName = "fail";
                    }
                }
                else
                {
                    try
                    {
                        // Any exception from SaveAs, such as a missing folder, is caught and
                        // reported as "fail".
                        hifile.PostedFile.SaveAs(strAbsolutePath + "\\" + FakeName);
                        ReturnName = FakeName;

                    }
                    catch
                    {

                        ReturnName = "fail";
                    }
                }
                return ReturnName;
            }
            else
            {
                return "fail";

            }
        }
        #endregion

        #region Excel数据转化成数据行集添加到Person表
        /// <summary>
        /// Returns how many rows were inserted, not how many were read: 50 rows with 2 blank and 1
        /// failing give 47. All inserts share Trans, so the caller decides whether to commit that
        /// partial result.
        /// </summary>
        public int bachInsert(DataTable dt, SqlTransaction Trans)
        {

            int num = 0;
            bool isInsert;
            foreach (DataRow dr in dt.Rows)
            {
                isInsert = InsertsStu(Trans, dr);
                if (isInsert)
                {
                    num++;
                }

            }
            return num;

        }

        /// <summary>
        /// Unrecognised columns are ignored. The result is true only when an insert was attempted
        /// and did not throw.
        /// </summary>
        private bool InsertsStu(SqlTransaction Trans, DataRow dr)
        {
            PersonInfo Person = new PersonInfo();//一个person类
            bool isExec = false;
            string strsql = ""; //这是下面要执行的sql
            string strValue = "";


            // These defaults apply when the sheet lacks a matching column. The insert below writes
            // Limit_Id as the literal '3'.
            Person.Age = "1";
            Person.Class = "";
            Person.Introduction = "";
            Person.Limit_Id = "3";
            Person.name = "";
            Person.Pwd = "";
            Person.Sex = "1";
            Person.Speciality = "";
            Person.User_id = "";
            Person.year = "";


            // Columns are matched by header text through dr.Table.Columns[i], so their order in
            // the sheet does not matter.
            for (int i = 0; i < dr.ItemArray.Length; i++)
            {
                strValue = dr.ItemArray[i].ToString().Trim();
                string strClumnName = dr.Table.Columns[i].ToString();
                // 性别 (sex) maps 男 or "1" to "1" and 女 or "0" to "0"; anything else, blank
                // included, becomes "0".
                if (strClumnName == "性别")
                {

                    switch (strValue)
                    {
                        case "男":
                            Person.Sex = "1";

                            break;
                        case "女":
                            Person.Sex = "0";

                            break;
                        case "0":
                            Person.Sex = "0";

                            break;
                        case "1":
                            Person.Sex = "1";

                            break;
                        default:
                            Person.Sex = "0";

                            break;
                    }
                }
                // This starts an if chain separate from the 性别 test: 年龄 is age, 班级 class, 学院
                // college (kept in Introduction), 姓名 name, 学号 student number and 专业 speciality.
                if (strClumnName == "年龄")
                {
                    Person.Age = strValue;
                }
                else if (strClumnName == "班级")
                {
                    // The class comes from the last two characters. Two digits keep both
                    // ("Net0803" gives "03"). A non-digit followed by a digit keeps the digit
                    // ("ClassA2" gives "2"). Any other pair leaves "1".
                    int length = strValue.Length;
                    string strClass = "1";
                    string mm = strValue.Substring(length - 2, 2);
                    // On a single character this pattern matches only a digit 0-9.
                    Regex r = new Regex(@"^([0-9]){1}\w{0,9}$");
                    string mm1 = mm.Substring(0, 1);
                    string mm2 = mm.Substring(1, 1);
                    if (r.IsMatch(mm1.Trim()))
                    {
                        if (r.IsMatch(mm2.Trim()))
                        {
                            strClass = mm;

                        }
                    }
                    else
                    {
                        if (r.IsMatch(mm2.Trim()))
                        {
                            strClass = mm2;
                        }
                    }

                    Person.Class = strClass;
                }
                else if (strClumnName == "学院")
                {
                    Person.Introduction = strValue;
                }
                else if (strClumnName == "姓名")
                {
                    // All spaces are removed, not just the outer ones, so "A B" is stored as "AB".
                    Person.name = strValue.Replace(" ", "").Trim();
                }
                else if (strClumnName == "学号")
                {
                    // The student number is also used as the initial password.
                    Person.Pwd = strValue;
                    Person.User_id = strValue;
                }
                else if (strClumnName == "专业")
                {
                    Person.Speciality = strValue;

                }
            }
            // year is "20" plus the first two characters of the student number, e.g. "0812345"
            // gives "2008". With no 学号 column, year stays empty.
            if (Person.User_id != "")
            {
                Person.year = "20" + Person.User_id.Substring(0, 2);
            }
            //将数据制成插入语句并执行
            strsql = "insert into Person(name,User_id,Pwd,Sex,Speciality,Introduction,year,Class,Limit_Id) values(@name,@User_id,@Pwd,@Sex,@Speciality,@Introduction,@year,@Class,'3')";
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter("@name", Person.name),
                new SqlParameter("@User_id", Person.User_id),
                new SqlParameter("@Pwd", Person.Pwd),
                new SqlParameter("@Sex", Person.Sex),
                new SqlParameter("@Speciality", Person.Speciality),
                new SqlParameter("@Introduction", Person.Introduction),
                new SqlParameter("@year", Person.year),
                new SqlParameter("@Class", Person.Class)
            };
            // A row whose name, student number and speciality are all empty, such as a trailing
            // blank line, is not inserted and returns false.
            if (Person.name != "" || Person.User_id != "" || Person.Speciality != "")//防止保责格式有误
            {

                isExec = execInsert(Trans, strsql, parms);
            }


            if (isExec)
            {
                return true;
            }
            else
            {
                return false;
            }




        }
        #region 执行Insert操作
        /// <summary>
        /// Any exception is swallowed and reported as false. The transaction is neither committed
        /// nor rolled back here.
        /// </summary>
        private bool execInsert(SqlTransaction Trans, string sql, SqlParameter[] parms)
        {
            try
            {
                SqlHelper.ExecuteNonQuery(Trans, CommandType.Text, sql, parms);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量插学生的方法
        /// </summary>		
        public bool insertStuDetails(SqlTransaction Trans, string sqlstring)
        {

            // Runs a caller-built SQL string with no parameters in the caller's transaction and
            // returns false instead of throwing.
            try
            {
                SqlHelper.ExecuteNonQuery(Trans, CommandType.Text, sqlstring);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
        #endregion
        #region 得到Excel表


        /// <summary>
        /// The connection is closed before the loop because the schema rows are already held in the
        /// returned DataTable.
        /// </summary>
        public ArrayList ExcelSheetName(string filepath)
        {
            ArrayList al = new ArrayList();
            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
            OleDbConnection cnnxls = new OleDbConnection(strCon);
            cnnxls.Open();
            // The fourth restriction filters the schema on TABLE_TYPE = "TABLE".
            System.Data.DataTable schemaTable = cnnxls.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            cnnxls.Close();
            foreach (DataRow dr in schemaTable.Rows)
            {
                // Index 2 of a tables-schema row is TABLE_NAME. Excel sheet names typically end in
                // "$", e.g. "Sheet1$".
                al.Add(dr[2]);

            }
            return al;
        }
        #endregion
    }
}
