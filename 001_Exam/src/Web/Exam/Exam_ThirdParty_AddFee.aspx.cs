/*
 * Backs a page that adds fee items to an existing exam request. On every request Page_Load checks
 * the session and the operator's exam rights and copies session values into fields and hidden
 * inputs. On the first load it reads the request named by CheckID, renders its billed items into
 * ItemInfo as HTML table rows, and fills the price-class list and the clinic-department JSON.
 * Client script then calls GetPriceList to price an item and SaveFee to write the new fees.
 * SaveFee repeats the rights check and overwrites the hospital and operator in the client's master
 * record before handing the assembled strings to the business layer.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.Collections;
namespace Web.Exam
{
    public partial class Exam_ThirdParty_AddFee : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the HTML table rows built by GetExamApply; it is public so the page markup can
        /// emit it.
        /// </summary>
        public string ItemInfo = "";
        private string WorkerID = "";
        private string WorkerName = "";
        private string DeptID = "";
        public string strCheckID = "";
        public string strHospitalID = "";
        public string strAccount = "";//操作员ID
        protected void Page_Load(object sender, EventArgs e)
        {
            TitleTool1.Add("检查费用增加", "");
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_ThirdParty_AddFee));
            Response.Expires = -1;
            HisControl.HisLogin.ChkSession("1");
            HisControl.HisLogin.SetHeaderNoCache();
            strAccount = Session["AccountID"].ToString().Trim();
            strHospitalID = Session["HospitalID"].ToString();
            WorkerID = Session["WorkerID"].ToString();
            this.h_WorkerID.Value = WorkerID;
            DeptID = Session["DeptID"].ToString();
            this.h_Dept.Value = DeptID;
            WorkerName = Session["WorkerName"].ToString();
            // h_Operator receives the worker ID, the same value as h_WorkerID, not the worker
            // name.
            this.h_Operator.Value = WorkerID;
            this.h_HosptialID.Value = strHospitalID;
            string right = "";
            BLL.Admin.UserPower B_UserPower = new BLL.Admin.UserPower();
            // The rights string is searched with a comma on both sides, so only a whole entry
            // matches and not a longer right that contains it.
            right = B_UserPower.getSysRights(strAccount, "Exam", strHospitalID);//检查人员权限
            if (right.IndexOf(",申请处理,") < 0)
            {
                Response.Write("<script>alert('没有权限！');</script>");
                // Response.End stops the request here, so nothing below runs when the right is
                // missing.
                Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                // A missing CheckID and an empty one give different alerts, and both end the
                // response before the lists are bound.
                if (Request.QueryString["CheckID"] != null)
                {
                    strCheckID = Request.QueryString["CheckID"].Trim();
                    if (strCheckID != "")
                    {
                        GetExamApply(strCheckID, strHospitalID);
                    }
                    else
                    {
                        Response.Write("<script>alert('检查申请号不能为空！');</script>");
                        Response.End();
                    }
                }
                else
                {
                    Response.Write("<script>alert('参数错误！');</script>");
                    Response.End();
                }
                // This is reached only when GetExamApply found the request, because its failure
                // path also ends the response.
                BindPriceClass(strHospitalID);//费用大类查询
                BindClinicDept(strHospitalID);
            }
        }


        private void GetExamApply(string strCheckID, string strHospitalID)
        {
            bool BillFlag = false;//是否收费标志     
            ArrayList List = new ArrayList();
            // The exam number has its quotes doubled; the hospital comes from the session.
            List.Add("a.ExamNo='" + strCheckID.Replace("'", "''") + "'");
            List.Add("a.HospitalID='" + strHospitalID + "'");
            DataTable dtTmp = BLL.Exam.Exam_base.Get_ExamBillItem_New(List);
            if (dtTmp != null && dtTmp.Rows.Count > 0)
            {
                // The header fields are read from row 0 only; the loop below uses every row for
                // the item lines.
                txtExamNo.Text = strCheckID;
                this.txtName.Text = dtTmp.Rows[0]["PatName"].ToString();
                this.txtBirthday.Text = dtTmp.Rows[0]["DateOfBirth"].ToString();
                this.txt_Sex.Text = dtTmp.Rows[0]["Sex"].ToString();
                this.txt_FeeType.Text = dtTmp.Rows[0]["FeeType"].ToString();
                this.txtPatientID.Text = dtTmp.Rows[0]["PatientID"].ToString();
                this.h_AdmissionID.Value = dtTmp.Rows[0]["住院ID"].ToString();
                this.txtBedNo.Text = dtTmp.Rows[0]["床号"].ToString();
                this.txtVisitNo.Text = dtTmp.Rows[0]["就诊号"].ToString().Trim();
                this.txt_ExamClass.Text = dtTmp.Rows[0]["ExamClass"].ToString();
                this.txt_ExamSubClass.Text = dtTmp.Rows[0]["ExamSubClass"].ToString();
                this.txtPerformDept.Text = dtTmp.Rows[0]["执行科室名称"].ToString();
                this.h_PerformDept.Value = dtTmp.Rows[0]["执行科室"].ToString();
                BillFlag = dtTmp.Rows[0]["BillFlag"].ToString() == "1" ? true : false;
                this.h_RecipeNo.Value = dtTmp.Rows[0]["RecipeNo"].ToString();
                this.txt_ReqDept.Text = dtTmp.Rows[0]["申请科室名称"].ToString();
                this.h_ReqDept.Value = dtTmp.Rows[0]["申请科室"].ToString();
                this.txt_ReqDoctor.Text = dtTmp.Rows[0]["申请医生姓名"].ToString();
                this.h_ReqDoctor.Value = dtTmp.Rows[0]["申请医生"].ToString();
                this.txt_ReqDate.Text = dtTmp.Rows[0]["申请日期"].ToString();
                this.txtAllFee.Text = dtTmp.Rows[0]["Fee"].ToString();
                this.txtAllCost.Text = dtTmp.Rows[0]["Cost"].ToString();
                this.txt_PatientSource.Text = dtTmp.Rows[0]["PatientSource"].ToString();
                if (Int32.Parse(dtTmp.Rows[0]["ResultFlag"].ToString().Trim()) >= 4)
                {
                }
                // Each data row becomes one table row with its text columns HTML-encoded. The unit
                // price is fee divided by quantity, rounded to two places: 30 / 4 gives 7.5.
                // Because this is double division, a quantity of 0 yields Infinity or NaN instead
                // of an exception.
                for (int i = 0; i < dtTmp.Rows.Count; i++)
                {
                    ItemInfo += "<tr>";
                    ItemInfo += @"<td  style='display:none'><img name='btn_Up' onclick='Update()' src='../Image/Gridbutton/dot_6.gif'  style='cursor:hand' /></td><td></td><td>" + HttpUtility.HtmlEncode(dtTmp.Rows[i]["项目类别名称"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dtTmp.Rows[i]["项目名称"].ToString()) + "</td>" +
                          "<td>" + HttpUtility.HtmlEncode(dtTmp.Rows[i]["项目规格"].ToString()) + "</td>" +
                          "<td>" + HttpUtility.HtmlEncode(dtTmp.Rows[i]["单位"].ToString()) + "</td>" +
                          "<td>" + Math.Round(double.Parse(dtTmp.Rows[i]["费用"].ToString()) / double.Parse(dtTmp.Rows[i]["数量"].ToString()), 2) + "</td>" +          
                          "<td>" + dtTmp.Rows[i]["数量"].ToString() + "</td>" +
                          "<td>" + dtTmp.Rows[i]["执行科室名称"].ToString() + "</td>" +
                          "<td>" + dtTmp.Rows[i]["费用"].ToString() + "</td>" +
                          "<td>" + dtTmp.Rows[i]["应收费用"].ToString() + "</td>";

                    ItemInfo += "</tr>";
                }

            }
            else
            {
                Response.Write("<script>alert('申请没有相关信息！');</script>");
                Response.End();
            }
        }

        private void GetInurseCollect()
        {
            // PatientID and AdmissionID must be present in the query string, since ToString is
            // called on them directly; OrderNo and OrderSubNo fall back to an empty string.
            string PatientID = Request.QueryString["PatientID"].ToString().Trim();
            string AdmissionID = Request.QueryString["AdmissionID"].ToString().Trim();
            string OrderNo = Request.QueryString["OrderNo"] == null ? "" : Request.QueryString["OrderNo"].ToString().Trim();
            string OrderSubNo = Request.QueryString["OrderSubNo"] == null ? "" : Request.QueryString["OrderSubNo"].ToString().Trim();
             
            this.h_AdmissionID.Value = AdmissionID;
            this.h_OrderNo.Value = OrderNo;
            this.h_OrderSubNo.Value = OrderSubNo;

        }



        /// <summary>
        /// 绑定收费类别
        /// </summary>
        /// <param name="strHospitalID">医院代码</param>
        private void BindPriceClass(string strHospitalID)
        {
            try
            {
                ArrayList ALPrice = new ArrayList();
                // Price class codes A, B, C and E are left out of the list.
                ALPrice.Add("ClassCode not in ('A','B','C','E')");
                ALPrice.Add("HospitalID='" + strHospitalID + "'");
                DataTable dtTmp = BLL.Exam.Exam_Report.GetGBPriceClass(ALPrice);
                drop_PriceClass.DataSource = dtTmp;
                drop_PriceClass.DataTextField = "ClassName";
                drop_PriceClass.DataValueField = "ClassCode";
                drop_PriceClass.DataBind();
            }
            catch (Exception ex)
            {
                ErrorManager EM1 = new ErrorManager();
                // Any failure while loading or binding sends the user to the error page with code
                // 1 and the exception message.
                EM1.GoToErrorPage(1, ex.Message);
            }

        }

        private void BindClinicDept(string HospitalID)
        {
            ArrayList AL = new ArrayList();
            AL.Add("HospitalID='" + HospitalID + "'");
            AL.Add("(ClinicFlag in ('1','2','4','6'))");
            AL.Add("(OutInFlag>1)");
            // The business layer only builds the SQL text; DAL.CBase.myDataTable runs it.
            string strSQL = BLL.Exam.Exam_base.GetPerformDeptsSQL(AL);
            DataTable dt = DAL.CBase.myDataTable(strSQL);
            dt.TableName = "ClinicDept";
            // With no rows the hidden field is set to an empty string; otherwise it holds the
            // table converted by DataTable2Json.
            if (dt.Rows.Count == 0)
            {
                this.h_ClinicDept.Value = "";
            }
            else
            {
                string strDeptInfo = BLL.Exam.Exam_base.DataTable2Json(dt);
                this.h_ClinicDept.Value = strDeptInfo;
            }
        }



        #region AjaxPro方法
        [AjaxPro.AjaxMethod()]
        public string GetPriceList(string FeeType, string PriceClass, string PriceCode, string PriceSpec, string PriceUnit, string Amount, string HospitalID, string EntrFlag)
        {
            // EntrFlag and HospitalID are passed in the opposite order from this method's own
            // parameters.
            string Msg = BLL.Exam.Exam_base.GetPriceList(FeeType, PriceClass, PriceCode, PriceSpec, PriceUnit, Amount, EntrFlag, HospitalID);
            return Msg;
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public bool SaveFee(string ExamNo, string ReqDeptID, string ReqDoctor, string MasterInfo, string DetailInfo, float Fee, float Cost)
        {
            HttpContext ctx = HttpContext.Current;
            // A missing context or session, or any missing required session key, returns false
            // instead of throwing.
            if (ctx == null || ctx.Session == null || ctx.Session["AccountID"] == null || ctx.Session["HospitalID"] == null || ctx.Session["WorkerID"] == null)
            {
                return false;
            }
            string sessHospitalID = ctx.Session["HospitalID"].ToString();
            string sessRight = new BLL.Admin.UserPower().getSysRights(ctx.Session["AccountID"].ToString().Trim(), "Exam", sessHospitalID);
            if (sessRight == null || sessRight.IndexOf(",申请处理,") < 0)
            {
                return false;
            }

            // MasterInfo must split into at least eight comma-separated parts, or indexing throws
            // IndexOutOfRangeException. Parts 6 and 7 are overwritten with the session hospital
            // and worker so that the client's values are not used, while parts 1 to 4 are read as
            // they came.
            string[] masterarry = MasterInfo.Split(',');
            masterarry[6] = sessHospitalID;
            masterarry[7] = ctx.Session["WorkerID"].ToString();
            MasterInfo = string.Join(",", masterarry);
            string FeeType = masterarry[2];
            string EntrFlag = masterarry[3];
            string HospitalID = masterarry[6];
            string OperatorID = masterarry[7];

            #region 收费
            // Both values are read from the stored exam before the strings are assembled; maxcound
            // goes into every detail entry below.
            bool BillFlag = BLL.Exam.Exam_Report.CheckBillFlag(ExamNo, HospitalID);
            int maxcound = BLL.Exam.Exam_base.GetExamItemCount(ExamNo, HospitalID);

            //先判断住院病人余额是否够用，不够就不让执行
            string Balance = "NO";
            // Balance is "YES" only for EntrFlag "0" with a non-empty fee type and a remaining
            // amount strictly above Fee. A remaining 100 with Fee 100 gives "NO", and with Fee
            // 99.5 gives "YES"; every other case keeps "NO".
            if (EntrFlag == "0" && FeeType != "")
            {
                double IBalance = BLL.Admin.CommonManage.GetFeeTypeLeft(masterarry[1], masterarry[4], HospitalID);
                if (IBalance - Fee > 0)
                {
                    Balance = "YES";
                }
            }

            //先调用函数写入医嘱信息
            DataTable DTOrder = BLL.Exam.Exam_base.GetOrderNo(ExamNo, HospitalID);
            // The order numbers come from row 0 of GetOrderNo, so the exam must have an order row.
            // MasterInfo gains Balance, OrderNo and OrderSubNo and ends with '@'.
            MasterInfo += "," + Balance + "," + DTOrder.Rows[0]["OrderNo"].ToString() + "," + DTOrder.Rows[0]["OrderSubNo"].ToString() + "@";

            // Each detail piece is prefixed with the item count and a 1-based sequence number and
            // closed with '|'. With maxcound 3, "x|y" becomes ",3,1,x|,3,2,y|". A trailing '|' in
            // the input adds an empty piece, and that piece is numbered too.
            string[] detailarry = DetailInfo.Split('|');
            DetailInfo = "";

            for (int i = 0; i < detailarry.Length; i++)
            {
                DetailInfo += "," + maxcound + "," + (i + 1) + "," + detailarry[i] + "|";

            }
            return BLL.Exam.Exam_base.SaveExamAddFee(FeeType, EntrFlag, ExamNo, BillFlag, ReqDeptID, ReqDoctor, MasterInfo, DetailInfo, Fee, Cost, HospitalID);
            #endregion
        }
        #endregion
    }
}
