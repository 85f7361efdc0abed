/*
 * Serves posted requests for the exam module as a plain-text HTTP handler that picks one action by
 * the posted Flag and writes its result straight into the response. Flag 1 exports the rows of the
 * SQL left in the session to a tab-separated .xls file and returns its URL; 2 maps a card number
 * to a patient ID; 3 and 4 cancel the confirmation of an exam or lab request after checking
 * mapping and billing setup; 5 returns fee data; 6 builds the template tree; 7 rebuilds the
 * interface mapping tables. Flag holds one value, so at most one branch runs.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Services;
using DAL;
using BLL.Exam;
using BLL.Admin;
using System.Web.SessionState;
using log4net;
using BLL;

namespace Exam
{
    /// <summary>
    /// Exam_Disponse 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class Exam_Disponse : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// One logger shared by all instances and named after this handler type; only the export
        /// branch writes to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void ProcessRequest(HttpContext context)
        {
            // Every branch writes a bare string (a code, a message, a URL or JSON-like text), so
            // the response is declared as plain text.
            context.Response.ContentType = "text/plain";

            // Flag must be posted: when it is absent, Form returns null and ToString throws before
            // any branch is reached. A value that matches no branch produces an empty response.
            string flag = context.Request.Form["Flag"].ToString().Trim(); //分支标志

            if (flag == "1") //导出Excel
            {
                // Physical path of the application root; SaveToExcel builds both the QueryExcel
                // folder path and the file path from it.
                string url = context.Server.MapPath(context.Request.ApplicationPath);
                // The cast yields null when the session holds no ExportSql entry, and throws if
                // the entry holds a value of another type.
                string strSql = (string)context.Session["ExportSql"]; //本会话最后一次查询（费用查询页所存）
                string tablename = "";
                // TableName is optional; left empty, SaveToExcel falls back to its default file
                // name when the query returns rows.
                if (context.Request.Form["TableName"] != null)
                {
                    tablename = context.Request.Form["TableName"].ToString();
                }
                try
                {
                    context.Response.Write(SaveToExcel(url, strSql, tablename));
                }
                catch (Exception e)
                {
                    string strException = e.Message;
                    // Messages may carry several parts separated by '$'; the second part is logged
                    // when there is one, otherwise the whole text. For "A$B$C" the log gets "B";
                    // for "timeout" the split has one element, Math.Min(1, 0) is 0, and the full
                    // message is logged.
                    string[] strExceptions = strException.Split('$');

                    // The client sees only "0" for a failed export; the details go only to the
                    // log, and only when error logging is enabled.
                    context.Response.Write("0");
                    if (log.IsErrorEnabled)
                    {
                        // WorkerName and AccountID are read from the session here; if either is
                        // missing, ToString throws from inside this catch block.
                        log.Error("错误日志:\n错误信息:" + strExceptions[Math.Min(1, strExceptions.Length - 1)] + "\n操作人:" + context.Session["WorkerName"].ToString() + "\n操作帐号:" + context.Session["AccountID"].ToString() + "\n操作时间:" + System.DateTime.Now);
                    }
                }
            }



            // Answers with the patient ID, with an empty string when the card matches no row or
            // several rows, and with "0" when the lookup throws. CardNo and HospitalID must both
            // be posted.
            if (flag == "2") //根据病人卡查找病人ID
            {
                string CardNo = context.Request.Form["CardNo"].ToString().Trim();
                string HospitalID = context.Request.Form["HospitalID"].ToString().Trim();
                try
                {
                    context.Response.Write(GetPatientID(CardNo, HospitalID)); //成功返回
                }
                catch
                {
                    context.Response.Write("0"); //失败返回
                }
            }

            // Each early exit writes one message and returns, so the client receives a single text
            // reply whatever the outcome.
            if (flag == "3") //取消确认
            {
                string ExamNo = context.Request.Form["ExamNo"].ToString().Trim();
                string HospitalID = context.Request.Form["HospitalID"].ToString().Trim();
                bool BillFlag = false;
                string ExamClass = "";
                string HospitalIDPacs = "";
                string RecipeNo = "";
                string 就诊号 = "";

                try
                {
                    ArrayList arrExam = new ArrayList();
                    // Single quotes are doubled because both values are placed inside SQL string
                    // literals of the filter conditions given to Get_ExamBillItem_New.
                    arrExam.Add("a.ExamNo='" + ExamNo.Replace("'", "''") + "'");
                    arrExam.Add("a.HospitalID='" + HospitalID.Replace("'", "''") + "'");
                    DataTable tblLis = BLL.Exam.Exam_base.Get_ExamBillItem_New(arrExam);

                    string patientID = "";
                    string admissionID = "0";
                    // Only the first row is used; an empty table makes Rows[0] throw, and the
                    // catch below sends that exception message to the client.
                    patientID = tblLis.Rows[0]["PatientID"].ToString();
                    admissionID = tblLis.Rows[0]["住院ID"].ToString();
                    ExamClass = tblLis.Rows[0]["ExamClass"].ToString();
                    string ExamSubClass = tblLis.Rows[0]["ExamSubClass"].ToString();
                    RecipeNo = tblLis.Rows[0]["RecipeNo"].ToString();
                    就诊号 = tblLis.Rows[0]["就诊号"].ToString();
                    // Billing counts as done only when the column text is exactly "1"; any other
                    // value, empty included, gives false.
                    BillFlag = tblLis.Rows[0]["BillFlag"].ToString() == "1";

                    DataTable itemModality;
                    
                    itemModality = BLL.Exam.Exam_Report.GetSendHospital(HospitalID);
                    // Exactly one hospital mapping row is required; zero or several rows set the
                    // "Error" marker, which stops the cancel before Exam_ConfirmCancel is called.
                    if (itemModality.Rows.Count == 1)
                    {
                        HospitalIDPacs = itemModality.Rows[0]["hospitalidpacs"].ToString();
                    }
                    else
                    {
                        HospitalIDPacs = "Error";
                    }
                    if (HospitalIDPacs == "Error")
                    {
                        context.Response.Write("检查接口医院对照表配置有误！");
                        return;
                    }

                    //获得检查大项的计费方式，包含院外执行计费方式
                    string ModalityBillFlag = BLL.Exam.Exam_base.GetItemBillFlag(ExamClass, HospitalID);
                    // The handler treats an "nnn" result as a missing billing setup for this class
                    // and stops with a message naming the class.
                    if (ModalityBillFlag == "nnn")
                    {
                        context.Response.Write("请正确配置" + ExamClass + "计费方式！");
                        return;
                    }

                    // ResultFlag is parsed as an integer: values such as 4 or 7 allow the cancel,
                    // while 3 or 9 lead to the status message; non-numeric text throws
                    // FormatException, which the catch below returns as text.
                    if (Int32.Parse(tblLis.Rows[0]["ResultFlag"].ToString().Trim()) >= 4 && Int32.Parse(tblLis.Rows[0]["ResultFlag"].ToString().Trim()) != 9)//按设计来说，只有确认并出成绩的才能做取消确认操作
                    {
                        // The session WorkerID is passed as the operator; the boolean result alone
                        // decides which message is written.
                        if (BLL.Exam.Exam_base.Exam_ConfirmCancel(ExamNo, patientID, admissionID, context.Session["WorkerID"].ToString(), HospitalID, HospitalIDPacs, ModalityBillFlag, BillFlag, 就诊号, RecipeNo))
                        {
                            context.Response.Write("取消确认成功！");
                        }
                        else
                        {
                            context.Response.Write("取消确认失败！");
                        }
                    }
                    else
                    {
                        context.Response.Write("该检查申请状态是:" + tblLis.Rows[0]["状态"].ToString().Trim() + "，不需要取消确认！");
                    }

                }
                catch (Exception e)
                {
                    // Any exception raised inside the try, including a missing WorkerID in the
                    // session, is returned to the client as its raw message.
                    context.Response.Write(e.Message); //失败返回
                }
            }

            // Lab counterpart of flag 3: the request is found by LisNo through the lab bill query,
            // its Modality column serves as the class, and a system parameter decides whether the
            // hospital mapping is needed.
            if (flag == "4") //取消确认
            {
                string LabNo = context.Request.Form["LabNo"].ToString().Trim();
                string HospitalID = context.Request.Form["HospitalID"].ToString().Trim();
                bool BillFlag = false;
                string ExamClass = "";
                string HospitalIDList = "";
                string RecipeNo = "";
                string 就诊号 = "";


                try
                {
                    ArrayList arrExam = new ArrayList();
                    arrExam.Add("a.LisNo='" + LabNo.Replace("'", "''") + "'");
                    arrExam.Add("a.HospitalID='" + HospitalID.Replace("'", "''") + "'");
                    DataTable tblLis = AdminBLL.Lab.LAB_base.Get_LisBillItem(arrExam);

                    string patientID = "";
                    string admissionID = "0";
                    patientID = tblLis.Rows[0]["PatientID"].ToString();
                    admissionID = tblLis.Rows[0]["住院ID"].ToString();
                    ExamClass = tblLis.Rows[0]["Modality"].ToString();
                    RecipeNo = tblLis.Rows[0]["RecipeNo"].ToString();
                    就诊号 = tblLis.Rows[0]["就诊号"].ToString();
                    BillFlag = tblLis.Rows[0]["BillFlag"].ToString() == "1";

                    string DataSaveToInterFaceFlag = "";
                    DataTable GetSendMesWay;
                    // The lab save-destination parameter must come back as exactly one row; its
                    // pvalue decides whether the hospital mapping below is loaded.
                    GetSendMesWay = AdminBLL.Lab.Lab_Report.GetApplySaveFlag(HospitalID);
                    if (GetSendMesWay.Rows.Count == 1)
                    {
                        DataSaveToInterFaceFlag = GetSendMesWay.Rows[0]["pvalue"].ToString();
                    }
                    else
                    {
                        DataSaveToInterFaceFlag = "Error";
                    }
                    if (DataSaveToInterFaceFlag == "Error")
                    {
                        context.Response.Write("检验数据保存去向维护有错误，请在系统参数处配置！");
                        return;
                    }
                    //检查项目看起来同时都要保存，不用管去向情况，只有检验项目需要判断
                    //只有检验项目目前才会有不同医院或者进入检验LIS系统或者进入检验二方报告系统的情况，同备货一个字段配置
                    if (DataSaveToInterFaceFlag == "1" || DataSaveToInterFaceFlag == "3")
                    {
                        // Only the values "1" and "3" require the hospital mapping; for any other
                        // value HospitalIDList stays empty and is passed to Lab_ConfirmCancel as
                        // an empty string.
                        GetSendMesWay = BLL.Exam.Exam_Report.GetSendHospital(HospitalID);
                        if (GetSendMesWay.Rows.Count == 1)
                        {
                            // This branch reads the hospitalidlist column, where flag 3 reads
                            // hospitalidpacs from the same query.
                            HospitalIDList = GetSendMesWay.Rows[0]["hospitalidlist"].ToString();
                        }
                        else
                        {
                            HospitalIDList = "Error";
                        }
                        if (HospitalIDList == "Error")
                        {
                            context.Response.Write("检查接口医院对照表配置有误！");
                            return;
                        }
                    }


                    //获得检验大项的计费方式，包含院外执行计费方式
                    string ModalityBillFlag = AdminBLL.Lab.LAB_base.GetItemBillFlag(ExamClass, HospitalID);
                    // Same "nnn" check as flag 3, but the value comes from the lab billing lookup.
                    if (ModalityBillFlag == "nnn")
                    {
                        context.Response.Write("请在通用数据-检查检验类别维护处正确配置" + ExamClass + "计费方式！");
                        return;
                    }
                    // Same ResultFlag rule as flag 3: at least 4 and not 9.
                    if (Int32.Parse(tblLis.Rows[0]["ResultFlag"].ToString().Trim()) >= 4 && Int32.Parse(tblLis.Rows[0]["ResultFlag"].ToString().Trim()) != 9)//按设计来说，只有确认并出成绩的才能做取消确认操作
                    {
                        if (AdminBLL.Lab.LAB_base.Lab_ConfirmCancel(LabNo, patientID, admissionID, context.Session["WorkerID"].ToString(), HospitalID, HospitalIDList, ModalityBillFlag, BillFlag, 就诊号, RecipeNo))
                        {
                            context.Response.Write("取消确认成功！");
                        }
                        else
                        {
                            context.Response.Write("取消确认失败！");
                        }

                    }
                    else
                    {
                        // The 状态 column supplies the readable status shown when the cancel is
                        // refused.
                        context.Response.Write("该检验申请状态是:" + tblLis.Rows[0]["状态"].ToString().Trim() + "，不需要取消确认！");
                    }

                }
                catch (Exception e)
                {
                    context.Response.Write(e.Message); //失败返回
                }
            }

            // The posted IDs are passed through unchanged; AdmissionID gets no default here,
            // unlike the "0" used by the cancel branches.
            if (flag == "5") //根据PatientID,AdmissionID查费用信息
            {
                string PatientID = context.Request.Form["PatientID"].ToString().Trim();
                string HospitalID = context.Request.Form["HospitalID"].ToString().Trim();
                string AdmissionID = context.Request.Form["AdmissionID"].ToString().Trim();
                context.Response.Write(CommonManage.GetFeeTypeLeft(PatientID, AdmissionID, HospitalID).ToString());//成功返回

            }
            if (flag == "6") //取检查模板树
            {
                string HospitalID = context.Request.Form["HospitalID"].ToString().Trim();
                // The reply is an empty string, not an empty array, when the hospital has no exam
                // classes.
                string strjson = GetExamTemplateJson(HospitalID);
                context.Response.Write(strjson);//成功返回
            }

            if (flag == "7") //本院检查检验对照
            {
                // The hospital comes from the session, not the form, so the mapping is rebuilt for
                // the logged-in hospital only.
                string HospitalID = context.Session["HospitalID"].ToString();
                string ExamLisFlag = context.Request.Form["ExamLisFlag"].ToString().Trim();
                string strjson = ComparisonInerfaceInfo(ExamLisFlag, HospitalID);
                context.Response.Write(strjson);//成功返回

            }
        }

        //自动对照入口
        private string ComparisonInerfaceInfo(string strExamLisFlag, string strHospitalID)
        {
            // Builds one SQL batch that, for each interface mapping table, deletes this hospital's
            // rows and copies them back from the matching base table, with local names filled into
            // the PACS and LIS columns. Flag "1" adds the specimen, specimen place and exam item
            // tables plus a duplicate check. A non-empty duplicate report is returned before any
            // SQL runs; otherwise the batch runs in one transaction and a success or failure
            // message is returned.
            string strReturn = "";
            // Both values go into SQL literals, so single quotes are doubled once here, before any
            // statement is built.
            strExamLisFlag = strExamLisFlag.Replace("'", "''");
            strHospitalID = strHospitalID.Replace("'", "''");
            string strSql = "";
            // Each table is cleared for this hospital before it is refilled, so repeated runs
            // replace the rows instead of adding duplicates.
            strSql = strSql + "delete ExamLis_Interface_Hospital where HospitalID = '" + strHospitalID + "'; ";
            // HospitalName is copied into HospitalIDPacs and HospitalIDList, which makes the
            // interface identifiers equal to the local name.
            strSql = strSql + "insert into ExamLis_Interface_Hospital(HospitalID,HospitalName,HospitalIDPacs,HospitalIDList) select HospitalID,HospitalName,HospitalName,HospitalName from G_B_hospital where  HospitalID = '" + strHospitalID + "'; ";

            strSql = strSql + "delete ExamLis_Interface_Dept where HospitalID='" + strHospitalID + "' ; ";
            strSql = strSql + "insert into ExamLis_Interface_Dept(DeptID,DeptIDPacs,DeptIDList,HospitalID) select deptid,DeptName,DeptName,hospitalid from g_b_dept where hospitalid='" + strHospitalID + "' ; ";

            strSql = strSql + "delete ExamLis_Interface_Worker where HospitalID='" + strHospitalID + "' ; ";
            strSql = strSql + "insert into ExamLis_Interface_Worker(WorkerID,Name,NamePacs,NameLis,HospitalID) select workerid,name,name,name,hospitalid from g_b_worker where hospitalid='" + strHospitalID + "' ; ";

            // Class rows are cleared only for the requested ExamLisFlag, so classes stored under
            // other flags keep their mapping.
            strSql = strSql + "delete ExamLis_Interface_Class where ExamLisFlag='" + strExamLisFlag + "' and HospitalID='" + strHospitalID + "' ; ";
            strSql = strSql + "insert into ExamLis_Interface_Class(ExamClass,ExamLisFlag,Modality,HospitalID) select ExamClass,ExamLisFlag,ExamClass,hospitalid from G_B_ExamLis_Class where ExamLisFlag='" + strExamLisFlag + "' and hospitalid='" + strHospitalID + "' ; ";
            // Only flag "1" adds the specimen and item tables and the duplicate check; other
            // values rebuild just the hospital, department, worker and class mappings.
            if (strExamLisFlag == "1")
            {
                DataTable dt;
                //2014-03-05 检查重复性
                dt = BLL.Exam.Exam_Report.IsExit_ExamItem("E", strHospitalID);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        strReturn = strReturn + dr["ClinicCode"].ToString() + ",";
                    }
                    // Each returned ClinicCode is appended with a trailing comma; for example, A01
                    // and B02 give "A01,B02,", and Substring trims the last comma to "A01,B02"
                    // before the message is built.
                    strReturn = "诊疗项目代码为：" + strReturn.Substring(0, strReturn.Length - 1) + " 的诊疗项目维护有问题(有重复的名称)，请到诊疗项目维护处修改。";
                }

                strSql = strSql + "delete ExamLis_Interface_SpecimenPlace where HospitalID='" + strHospitalID + "' ; ";
                strSql = strSql + "insert into ExamLis_Interface_SpecimenPlace(PlaceID,PlaceName,PlaceNameLis,HospitalID) select PlaceID,PlaceName,PlaceName,hospitalid from G_B_Lis_Specimen_Place where hospitalid='" + strHospitalID + "' ; ";
                strSql = strSql + "delete ExamLis_Interface_Specimen where HospitalID='" + strHospitalID + "'";
                strSql = strSql + "insert into ExamLis_Interface_Specimen(SpecimenCode,SpecimenName,SpecimenCodeLis,SpecimenNameLis,HospitalID) select SpecimenCode,SpecimenName,SpecimenCode,SpecimenName,HospitalID from G_B_Lis_Specimen where hospitalid='" + strHospitalID + "'";
                strSql = strSql + "delete ExamLis_Interface_ExamItem where ExamLisFlag='" + strExamLisFlag + "' and HospitalID='" + strHospitalID + "'";
                // Lab items go in first, with the same code and name in the local and LIS columns;
                // DISTINCT drops repeated source rows.
                strSql = strSql + "insert into ExamLis_Interface_ExamItem(ItemID,ItemName,ExamLisFlag,ItemIDLis,ItemNameLis,HospitalID) select distinct ItemID,ItemName,flag,ItemID1,ItemName1,hospitalid from " +
                                "(select ItemID,ItemName,'" + strExamLisFlag + "' as flag,ItemID ItemID1,ItemName ItemName1,hospitalid from G_B_Lis_Item where hospitalid='" + strHospitalID + "') a ;";
                // Clinic items of class 'E' are added only when their code is not already an
                // ItemID for this flag and hospital, so a lab item inserted by the previous
                // statement keeps its row when the codes coincide.
                strSql = strSql + "insert into ExamLis_Interface_ExamItem(ItemID,ItemName,ExamLisFlag,ItemIDLis,ItemNameLis,HospitalID) select distinct ClinicCode,ClinicName,flag,ClinicCode1,ClinicName1,hospitalid from " +
                                "(select ClinicCode,ClinicName,'" + strExamLisFlag + "' as flag,ClinicCode ClinicCode1,ClinicName ClinicName1,hospitalid from Clinic_Item where ClinicClass ='E' and hospitalid='" + strHospitalID + "' " +
                                "and ClinicCode not in(select ItemID from ExamLis_Interface_ExamItem where ExamLisFlag='" + strExamLisFlag + "' and HospitalID=Clinic_Item.HospitalID)) a";
            }

            //不管最终结果情况怎样，只要数据里面有问题的，就提示返回，不实际保存！
            if (strReturn != "")
            {
                // Returning here skips the transaction, so none of the delete or insert statements
                // run and the existing mappings stay as they were.
                return strReturn;
            }

            CBase ct = new CBase();
            // The whole batch runs in one transaction; if any statement fails, RollBack undoes the
            // deletes already executed together with the inserts.
            ct.BeginTransaction();
            try
            {
                ct.Execute(strSql);
                ct.Commit();
            }
            catch (Exception ee)
            {
                ct.RollBack();
                // The failure text includes both the exception message and the complete SQL batch.
                strReturn = "保存失败，错误原因是：" + ee.Message + "，错误sql语句为" + strSql;
            }
            finally
            {
                // Dispose runs on both paths, after Commit or after RollBack.
                ct.Dispose();
            }
            if (strReturn == "")
            {
                return "自动对照成功";
            }
            else
            {
                return strReturn;
            }

        }

        /// <summary>
        /// Builds tree data as JSON-like text with single-quoted keys. It makes one closed node per
        /// exam class of the hospital with ExamLisFlag 0, uses the row index as the node id, and
        /// takes the child template nodes from GetExamItemJsonByExamClass. With no classes it
        /// returns an empty string.
        /// </summary>
        private string GetExamTemplateJson(string HospitalID)
        {
            //院内检查类型表数据
            ArrayList arrayList = new ArrayList();
            arrayList.Add(" HospitalID='" + HospitalID.Replace("'", "''") + "'");
            arrayList.Add(" ExamLisFlag=0 ");

            DataTable tblExamClass = BLL.Exam.Exam_base.Get_GBExamLisClass(arrayList);
            string strReturn = "";
            if (tblExamClass.Rows.Count > 0)
            {
                strReturn = "[";
                for (int i = 0; i < tblExamClass.Rows.Count; i++)
                {
                    strReturn = strReturn + "{'id':'" + i.ToString() + "',";
                    strReturn = strReturn + "'text':'" + tblExamClass.Rows[i]["ExamClass"].ToString() + "',";
                    strReturn = strReturn + "'state':'closed',";
                    strReturn = strReturn + "'attributes':{'Type':'ExamClass'}";
                    string childJson = GetExamItemJsonByExamClass(i, tblExamClass.Rows[i]["ExamClass"].ToString(), HospitalID);
                    // An empty child string means the node is closed here; otherwise the child
                    // text already ends with "]}," and closes the parent node itself.
                    if (childJson == "")
                    {
                        strReturn = strReturn + "},";
                    }
                    else
                    {
                        //将子节点添加至父节点下
                        strReturn = strReturn + "," + childJson;
                    }
                }
                //去掉最后一个','
                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                // Example: class X with no templates and class Y with one template give
                // "[{...'id':'0'...},{...'id':'1'...,'children':[{...'id':'1_0'...}]}," and, once
                // the trailing comma is cut, the array is closed here.
                strReturn = strReturn + "]";
            }
            return strReturn;
        }

        /// <summary>
        /// Returns the 'children' member for class number i, or an empty string when the class has
        /// no templates. Each child id joins the parent index and the row index, so the first
        /// template of class 2 gets "2_0". Its attributes carry the sub-class, position, performing
        /// department, request memo and device.
        /// </summary>
        private string GetExamItemJsonByExamClass(int i, string ExamClass, string HospitalID)
        {
            string strReturn = "";
            DataTable dt;
            dt = BLL.Exam.Exam_base.GetExamItemJsonByExamClass(ExamClass, HospitalID);
            if (dt.Rows.Count > 0)
            {
                strReturn = "'children':[";
                for (int j = 0; j < dt.Rows.Count; j++)
                {

                    strReturn = strReturn + "{'id':'" + i.ToString() + "_" + j.ToString() + "'" + ",'text':'" + dt.Rows[j]["TempletName"].ToString() + "'" +
                                ",'attributes':{'Type':'ExamItem','ExamSubClass':'" + dt.Rows[j]["ExamSubClass"].ToString() + "',"
                                + "'ExamPosition':'" + dt.Rows[j]["ExamPosition"].ToString() + "'," + "'PerformDept':'"
                                + dt.Rows[j]["PerformDept"].ToString() + "'," + "'ReqMemo':'" + dt.Rows[j]["ReqMemo"].ToString() + "','ExamDevice':'" + dt.Rows[j]["ExamDevice"].ToString() + "'}},";
                }
                //去掉最后一个','
                strReturn = strReturn.Substring(0, strReturn.Length - 1);
                // Closes the children array, then the parent object, and adds the separator that
                // the caller's list expects.
                strReturn = strReturn + "]},";
            }
            return strReturn;
        }

        /// <summary>
        /// 根据病人卡查找病人ID
        /// </summary>
        /// <param name="CardNo">病人卡号</param>
        /// <param name="HospitalID">医院ID</param>
        /// <returns>病人ID</returns>
        private string GetPatientID(string CardNo, string HospitalID)
        {
            // Only cards with CardFlag 0 are matched; both inputs have their quotes doubled
            // because they are placed in SQL literals.
            string strSql = "select PatientID from Card_Master_Info where CardFlag=0 and CardNo ='" + CardNo.Replace("'", "''") + "' and HospitalID='" + HospitalID.Replace("'", "''") + "'";
            DataTable dt = CBase.myDataTable(strSql);
            // A result is returned only when exactly one card row matches; no match and several
            // matches both give an empty string.
            if (dt.Rows.Count == 1)
            {
                return dt.Rows[0][0].ToString();
            }
            else
            {
                return "";
            }
        }


        #region 导出Excel

        /// <summary>
        /// 保存为excel表格
        /// </summary>
        /// <param name="strSql">查询的sql语句</param>
        /// <returns>excel表格的url</returns>
        public string SaveToExcel(string url, string strSql, string tablename)
        {
            // Runs the stored SQL as given. With no rows, filename stays empty, so the export is
            // written as "QueryExcel/.xls" holding only the header line.
            DataTable dt = CBase.myDataTable(strSql);
            string filename = "";
            if (dt.Rows.Count > 0)
            {
                if (tablename != "")
                {
                    // Path.GetFileName keeps only the last path segment, so "a\b\Report" becomes
                    // "Report" and the file is written directly into QueryExcel.
                    filename = Path.GetFileName(tablename);
                }
                else
                {
                    filename = "住院收费统计结果";
                }
            }
            // The same relative path serves both for the disk write and for the returned URL; an
            // existing file of that name is overwritten.
            string newfileurl = "QueryExcel/" + filename + ".xls";
            if (!Directory.Exists(url + "\\QueryExcel"))
            {
                Directory.CreateDirectory(url + "\\QueryExcel");
            }
            DataTable2Excel(dt, url + newfileurl);
            // The URL is relative to a page one folder below the application root.
            string returnurl = "../" + newfileurl;
            return returnurl;
        }



        #region 导出成EXCEL
        /// <summary>
        /// Writes the text from BuildExportHTML in GB2312 and replaces any existing file; despite
        /// the .xls extension, the content is tab-separated text.
        /// </summary>
        public void DataTable2Excel(DataTable dt, string url)
        {
            StreamWriter wf = new StreamWriter(url, false, System.Text.Encoding.GetEncoding("GB2312"));
            wf.WriteLine(BuildExportHTML(dt));
            wf.Close();
        }
        /// <summary>
        /// Produces a header line of column names, then one line per row, with a tab after each
        /// value and CRLF at the end of each line. Date columns are printed as yyyy年MM月dd日 and
        /// empty dates as blank cells; all other values are trimmed.
        /// </summary>
        private static string BuildExportHTML(DataTable dt)
        {
            string exporthtml = string.Empty;
            int rows = dt.Rows.Count;
            int cols = dt.Columns.Count;
            // pagenumber sets how many rows are buffered in the StringBuilder before they are
            // moved to exporthtml; the final text is the same whatever its value.
            int pagenumber = 5000, pagecount = 1;
            string titlename = "";
            //写标题  
            for (int i = 0; i < cols; i++)
            {
                titlename = titlename + dt.Columns[i].ColumnName + "\t";
            }
            titlename += "\r\n";
            StringBuilder tableHTML = new StringBuilder();
            for (int i = 0; i < rows; i++)//行
            {
                for (int j = 0; j < cols; j++)//列
                {
                    if (dt.Columns[j].DataType.Name == "DateTime" || dt.Columns[j].DataType.Name == "SmallDateTime")
                    {
                        if (dt.Rows[i][j].ToString() != string.Empty)
                            tableHTML.Append(Convert.ToDateTime(dt.Rows[i][j].ToString()).ToString("yyyy年MM月dd日") + "\t");
                        else
                            tableHTML.Append("\t");
                    }
                    else
                    {
                        tableHTML.Append(dt.Rows[i][j].ToString().Trim() + "\t");
                    }
                }
                tableHTML.Append("\r\n");
                pagecount++;
                // pagecount starts at 1 and rises after each row, so the first flush comes after
                // row 4999; after each reset to 1, the next flush follows another 4999 rows.
                if (pagecount >= pagenumber)//输出到文件
                {
                    exporthtml = exporthtml + tableHTML.ToString();
                    tableHTML.Remove(0, tableHTML.Length);
                    pagecount = 1;
                }
            }
            // The header comes first, then the flushed chunks, then the rows still in the buffer.
            exporthtml = titlename + exporthtml + tableHTML.ToString();
            return exporthtml;
        }
        #endregion
        #endregion

        public bool IsReusable
        {
            get
            {
                // false makes ASP.NET create a new handler instance for every request instead of
                // reusing one.
                return false;
            }
        }
    }
}
