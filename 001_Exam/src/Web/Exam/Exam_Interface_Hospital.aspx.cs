/*
 * Maintains the mapping of a hospital to its HospitalIDPacs and HospitalIDList codes. Page_Load
 * registers the class with AjaxPro and stores the session hospital and the Source query value in
 * hidden fields. It renders the mapping rows as an HTML string on every request and fills the
 * hospital list on the first one. The AjaxPro methods let the browser auto-map, save, delete,
 * reload and check mappings, each delegating to Exam_Report; the reload and delete methods take
 * the hospital from the session and return null or false without one.
 */
using System;
using System.Data;
using AjaxPro;

namespace Web.Exam
{
    public partial class Exam_Interface_Hospital : System.Web.UI.Page
    {
        public string strCondition = "";
        /// <summary>
        /// Holds the generated table rows; BindHospitalTable appends to it and returns it.
        /// </summary>
        public string strInfo = ""; //表格
        public string strHospitalID = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Interface_Hospital));
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            strHospitalID = Session["HospitalID"].ToString();
            hid_HospitalID.Value = strHospitalID;
            if (Request.QueryString["Source"] != null)
            {
                // Source must be stored before BindHospitalTable runs, because that method reads
                // hid_Source to choose which code column to hide.
                hid_Source.Value = Request.QueryString["Source"].ToString();
            }
            // Rebuilt on postbacks too, not only on the first request.
            this.strInfo = this.BindHospitalTable(strHospitalID);
            if (!IsPostBack)
            {
                this.BindHospital(strHospitalID);
            }
        }

        /// <summary>
        /// 绑定ddl_Hospital
        /// </summary>
        private void BindHospital(string strHospitalID)
        {
            // The list keeps the table's order; no item is added when the table is null or empty.
            DataTable dtHospital = BLL.Exam.Exam_Report.GetHospitalList(strHospitalID);
            if (dtHospital != null && dtHospital.Rows.Count > 0)
            {
                for (int i = 0; i < dtHospital.Rows.Count; i++)
                {
                    ddl_Hospital.Items.Insert(ddl_Hospital.Items.Count, new System.Web.UI.WebControls.ListItem(dtHospital.Rows[i]["HospitalName"].ToString(), dtHospital.Rows[i]["HospitalID"].ToString()));
                }
            }
        }

        /// <summary>
        /// 自动对照
        /// </summary>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public Boolean BilingualHospital(string strHospitalID)
        {
            // Auto-mapping is done wholly by the business layer for the given hospital.
            return BLL.Exam.Exam_Report.BilingualHospital(strHospitalID);
        }

        #region 绑定对照表格

        /// <summary>
        /// 绑定对照表格
        /// </summary>
        /// <returns></returns>
        private string BindHospitalTable(string HospitalID)
        {
            string strCondition = " where a.HospitalID='" + HospitalID + "'";
            DataTable dtInfo = BLL.Exam.Exam_Report.GetInterfaceHospitalList(strCondition);
            string classStyle = "";
            string classStyle1 = "";
            // Source Lab hides the HospitalIDPacs column and Exam hides HospitalIDList; the match
            // is case-sensitive, and any other value, including none, shows both.
            if (this.hid_Source.Value == "Lab")
            {
                //去掉影像名列
                classStyle = " style='display:none'";
                classStyle1 = "";
            }
            if (this.hid_Source.Value == "Exam")
            {
                //去掉Lis名列
                classStyle = "";
                classStyle1 = " style='display:none'";
            }


            //拼接HTML字串
            if (dtInfo != null && dtInfo.Rows.Count > 0)
            {
                for (int i = 0; i < dtInfo.Rows.Count; i++)
                {

                    //拼接html字串
                    string strHospitalIDID = dtInfo.Rows[i]["HospitalID"].ToString() == "" ? "&nbsp;" : Server.HtmlEncode(dtInfo.Rows[i]["HospitalID"].ToString());
                    // Empty values become a non-breaking space so the cell is never blank; other
                    // values are HTML-encoded before going into the markup.
                    string strHospitalName = dtInfo.Rows[i]["HospitalName"].ToString() == "" ? "&nbsp;" : Server.HtmlEncode(dtInfo.Rows[i]["HospitalName"].ToString());
                    string strHospitalIDPacs = dtInfo.Rows[i]["HospitalIDPacs"].ToString() == "" ? "&nbsp;" : Server.HtmlEncode(dtInfo.Rows[i]["HospitalIDPacs"].ToString());
                    string strHospitalIDList = dtInfo.Rows[i]["HospitalIDList"].ToString() == "" ? "&nbsp" : Server.HtmlEncode(dtInfo.Rows[i]["HospitalIDList"].ToString());
                    string tbtnModify = "<img src='../Image/Gridbutton/dot_6.gif' style='cursor:hand' onclick='Modify();'/>";
                    string tbtnDelete = "<img src='../Image/Gridbutton/delete.gif' style='cursor:hand' onclick='Delete()'/>";
                    // Each row carries ID, name, the two code cells with their display style, and
                    // icons calling the client functions Modify() and Delete().
                    strInfo = strInfo + "<tr align='center'><td>" + strHospitalIDID + "</td><td>" + strHospitalName + "</td><td" + classStyle + ">" + strHospitalIDPacs + "</td><td" + classStyle1 + ">" + strHospitalIDList + "</td><td><label dir='ltr'>" + tbtnModify + "</label></td><td><label dir='ltr2'>" + tbtnDelete + "</label></td></tr>";
                }
            }
            return strInfo;
        }

        /// <summary>
        /// 获取对照列表（登录医院的）
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable dtHospitalTable()
        {
            // With no session hospital, null is returned and no query runs.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return null;
            }
            // The hospital ID goes in as parameter @p0 rather than being joined into the condition
            // text.
            return BLL.Exam.Exam_Report.GetInterfaceHospitalList(" where a.HospitalID = @p0", strSessionHospitalID);
        }

        #endregion

        #region 保存对照信息

        /// <summary>
        /// 保存对照信息
        /// </summary>
        /// <param name="strHospitalID"></param>
        /// <param name="strHospitalName"></param>
        /// <param name="strHospitalIDPacs"></param>
        /// <param name="strHospitalIDList"></param>
        /// <param name="strFlag"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public Boolean SaveBilingualHospitalID(string strHospitalID, string strHospitalName, string strHospitalIDPacs, string strHospitalIDList, string strFlag)
        {
            // All arguments, including strFlag, pass straight to the business layer.
            return BLL.Exam.Exam_Report.SaveBilingualHospitalID(strHospitalID, strHospitalName, strHospitalIDPacs, strHospitalIDList, strFlag);
        }

        #endregion

        #region 删除对照信息

        /// <summary>
        /// 删除对照信息
        /// </summary>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public Boolean DelBilingualHospital(string strHospitalID)
        {
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return false;
            }
            // Deletes by the session hospital; the strHospitalID argument is not used.
            return BLL.Exam.Exam_Report.DelBilingualHospital(strSessionHospitalID);
        }
        #endregion

        #region 判断是否存在对照信息
        /// <summary>
        ///  判断是否存在
        /// </summary>
        /// <param name="strHospitalID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod()]
        public bool IsExistBilingualHospital(string strHospitalID)
        {
            int i = BLL.Exam.Exam_Report.IsExistBilingualHospital(strHospitalID);
            // Returns true only when the business call gives 0; any other number gives false.
            if (i == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion


    }
}
