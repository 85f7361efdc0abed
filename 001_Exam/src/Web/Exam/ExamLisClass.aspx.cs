/*
 * Lists and edits a hospital's exam/lab classification entries for one ExamLisFlag value.
 * Page_Load needs that flag from the query string. It then renders the matching rows into the
 * strInfo HTML string, and on first load only it fills the class dropdown. The AjaxPro methods let
 * client script query, save, check and delete entries through BLL.Exam.Exam_Report. Page_Load sets
 * the strHospitalID and ExamLisFlag fields before BindExamLisClassTable and BindExamClass read
 * them, so that order must hold.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Web.Exam
{
    public class Exam_Interface_ExamLisClass : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected Web.UserCtrl.TitleTool TitleTool1;
        protected DropDownList ddl_ExamClass;
        protected DropDownList ddl_ExamLisFlag;
        protected TextBox txt_Modality;
        protected HiddenField hid_HospitalID;
        protected HiddenField hid_Flag;
        protected HiddenField hid_ExamClass;
        protected HiddenField hid_ExamLisFlag;
        protected HtmlInputHidden h_ExamLisFlag;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering the type on every request is what makes the AjaxMethod members below
            // callable from the page's client script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Interface_ExamLisClass));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;
            // The flag is required: without it an alert script is written and the method returns
            // before the table or dropdown is built, so strInfo stays empty.
            if (Request.QueryString["ExamLisFlag"] != null)
            {
                ExamLisFlag = Request.QueryString["ExamLisFlag"];
                h_ExamLisFlag.Value = ExamLisFlag;
            }
            else
            {
                Response.Write("<script>alert('错误：在打开此页面时要提供检查检验标志！');</script>");
                return;
            }
            // The table string is rebuilt on every request, postbacks included, because strInfo is
            // a plain field. The dropdown is filled only on first load because its items persist
            // in view state across postbacks.
            strInfo = BindExamLisClassTable(strHospitalID);
            if (!IsPostBack)
            {

                BindExamClass(strHospitalID);
            }
        }

        private string strHospitalID = "";
        //声明html元素用来存放数据
        public string strCondition="";
        public string strInfo = "";

        /// <summary>
        /// Taken from the query string in Page_Load and read by BindExamClass and
        /// BindExamLisClassTable when they query by flag.
        /// </summary>
        private string ExamLisFlag = "";

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string strValue)
        {
            // A null input becomes an empty string, and each single quote is doubled, so O'Brien
            // becomes O''Brien.
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        /// <summary>
        /// 绑定检查检验分类
        /// </summary>
        /// <param name="strHospitalID"></param>
        private void BindExamClass(string strHospitalID)
        {
            // Items are appended after any items declared in markup. Both text and value are the
            // ExamClass column, and a null or empty table adds nothing.
            DataTable dt = BLL.Exam.Exam_Report.GetExamLisClass(ExamLisFlag, strHospitalID);

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ddl_ExamClass.Items.Insert(ddl_ExamClass.Items.Count, new ListItem(dt.Rows[i]["ExamClass"].ToString(), dt.Rows[i]["ExamClass"].ToString()));


                }
            }

        }


        [AjaxPro.AjaxMethod]
        public bool BilingualExamLisClass(string ExamLisFlag, string strHospitalID)
        {
            return BLL.Exam.Exam_Report.BilingualExamLisClass(ExamLisFlag, strHospitalID);
        }
        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="strHospitalID"></param>
        private string BindExamLisClassTable(string strHospitalID)
        {
            // ExamLisFlag passes through SqlText because it comes from the query string; the
            // hospital ID comes from the session.
            string strWhere = "where a.ExamLisFlag='" + SqlText(ExamLisFlag) + "' and a.HospitalID='" + strHospitalID + "' ";

            DataTable queryDt = BLL.Exam.Exam_Report.GetInterfaceExamLisClassList(strWhere);
            if (queryDt != null && queryDt.Rows.Count > 0)
            {
                // Each cell is HTML-encoded, and an empty value becomes &nbsp;. Inside this loop
                // the local ExamLisFlag hides the field of the same name, so the second cell shows
                // the row's own flag.
                for (int i = 0; i < queryDt.Rows.Count; i++)
                {
                    ///检查分类
                    string ExamClass = queryDt.Rows[i]["ExamClass"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(queryDt.Rows[i]["ExamClass"].ToString());
                    ///检查检验标志
                    string ExamLisFlag = queryDt.Rows[i]["ExamLisFlag"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(queryDt.Rows[i]["ExamLisFlag"].ToString());
                    ///与HIS模式分诊相匹配
                    string Modality = queryDt.Rows[i]["Modality"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(queryDt.Rows[i]["Modality"].ToString());
                    ///标志
                    string Flag = queryDt.Rows[i]["Flag"].ToString() == "" ? "&nbsp;" : HttpUtility.HtmlEncode(queryDt.Rows[i]["Flag"].ToString());
                    // The edit and delete images call client functions Modify() and Delete() with
                    // no arguments. The Flag cell is emitted but hidden with display:none.
                    string _edit = "<img src='../Image/Gridbutton/dot_6.gif' style='cursor:hand' onclick='Modify();'/>";
                    string _delete = "<img src='../Image/Gridbutton/delete.gif' style='cursor:hand' onclick='Delete()'/>";

                    // Rows are appended to the current value of strInfo rather than to a fresh
                    // local string, and Page_Load then assigns the returned string back to
                    // strInfo.
                    this.strInfo = this.strInfo + "<tr align='center'><td>" + ExamClass + "</td><td>" + ExamLisFlag + "</td><td>" + Modality + "</td><td style='display:none'>" + Flag + "</td><td><label dir='ltr'>" + _edit + "</label></td><td><label dir='ltr2'>" + _delete + "</label></td></tr>";
                }
            }
            return this.strInfo;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable dtExamLisClassTable(string strExamLisFlag)
        {
            // The hospital comes from the session, not from the caller, and the method returns
            // null when there is none. The flag is passed as parameter @p0 instead of being
            // spliced into the text.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return null;
            }
            return BLL.Exam.Exam_Report.GetInterfaceExamLisClassList("where a.ExamLisFlag = @p0 and a.HospitalID = @p1", strExamLisFlag, strSessionHospitalID);
        }

        [AjaxPro.AjaxMethod]
        public bool SaveBilingualExamLisClassList(string strExamClass, string strExamLisFlag, string strModality, string strFlag,string strHospitalID)
        {
            return BLL.Exam.Exam_Report.SaveBilingualExamLisClassList(strExamClass, strExamLisFlag, strModality, strFlag, strHospitalID);
        }

        [AjaxPro.AjaxMethod]
        //获取检查检验的标志
        public string GetExamLisFlag(string strExamClass, string strHospitalID)
        {
            return BLL.Exam.Exam_Report.GetExamLisFlag(strExamClass, strHospitalID);
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public bool DelBilingualExamLisClass(string strExamClass, string strExamLisFlag, string strHospitalID)
        {
            // The caller's strHospitalID argument is replaced by the session value, so a delete
            // only reaches the logged-in hospital's rows. It returns false without calling the BLL
            // when no session hospital is found.
            strHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strHospitalID == null)
            {
                return false;
            }
            return BLL.Exam.Exam_Report.DelBilingualExamLisClass(strExamClass, strExamLisFlag, strHospitalID);
        }
        [AjaxPro.AjaxMethod]
        public bool IsExistBilingualExamLisClass(string strExamClass, string strExamLisFlag, string strHospitalID)
        {
            // Returns true only when the count is zero, meaning no matching entry exists; any
            // other count returns false.
            int intCount = BLL.Exam.Exam_Report.IsExistBilingualExamLisClass(strExamClass, strExamLisFlag, strHospitalID);
            if (intCount == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
