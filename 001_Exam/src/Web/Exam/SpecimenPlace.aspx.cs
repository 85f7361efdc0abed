/*
 * Maintains the mapping between specimen collection sites and their LIS names for the hospital in
 * the session. Page_Load builds the HTML rows of the mapping table into strInfo on every request.
 * It fills the site drop-down only on the first load. Saving, deleting, the existence check,
 * automatic mapping and reloading the table are AjaxPro methods called from client script, so they
 * run without a postback.
 */
using System;
using System.Data;
using YYControls;

namespace Web.Exam
{
    public partial class Exam_Interface_SpecimenPlace : System.Web.UI.Page
    {
        #region 页面级变量
        private string strHospitalID = "";
        public string strCondition = "";
        /// <summary>
        /// Holds the generated table rows. It starts empty on each request because a new page
        /// object is made each time.
        /// </summary>
        public string strInfo = "";
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            //注册所有AjaxMethod
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Exam_Interface_SpecimenPlace));
            //Ajax方法--------结束

            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();

            strHospitalID = Session["HospitalID"].ToString();
            this.hid_HospitalID.Value = strHospitalID;
            // Rebuilt on every request, postbacks included, so the table shows current data.
            strInfo = BindPlaceNameTable(strHospitalID);
            if (!IsPostBack)//页面首次加载
            {
                // Only on the first load, because the drop-down keeps its items across postbacks.
                // Filling it again would add every site twice.
                BindPlaceName(strHospitalID);
            }
        }

        /// <summary>
        /// 绑定检验标本采集部位
        /// </summary>
        /// <param name="strHospitalID">医院ID</param>
        private void BindPlaceName(string strHospitalID)
        {
            DataTable dt = BLL.Exam.Exam_Report.GetPlaceName(strHospitalID);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Inserting at Items.Count appends, so the sites keep the order of the
                    // returned rows.
                    this.ddl_PlaceName.Items.Insert(ddl_PlaceName.Items.Count, new System.Web.UI.WebControls.ListItem(dt.Rows[i]["PlaceName"].ToString(), dt.Rows[i]["PlaceID"].ToString()));
                }
            }
        }

        /// <summary>
        /// 自动对照检验标本部位
        /// </summary>
        /// <param name="strHospitalID">医院ID</param>
        /// <returns>执行情况</returns>
        [AjaxPro.AjaxMethod]
        public bool BilingualSpecimenPlace(string strHospitalID)
        {
            return BLL.Exam.Exam_Report.BilingualSpecimenPlace(strHospitalID);
        }

        /// <summary>
        /// 初始化检验采集部位
        /// </summary>
        /// <returns></returns>
        private string BindPlaceNameTable(string strHospitalID)
        {
            DataTable dt = BLL.Exam.Exam_Report.GetPlaceNameTable(strHospitalID);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Empty values become &nbsp; so the cell still renders. Other values are
                    // HTML-encoded before they go into the markup.
                    string strPlaceID = dt.Rows[i]["PlaceID"].ToString() == "" ? "&nbsp;" : Server.HtmlEncode(dt.Rows[i]["PlaceID"].ToString());
                    string strPlaceName = dt.Rows[i]["PlaceName"].ToString() == "" ? "&nbsp;" : Server.HtmlEncode(dt.Rows[i]["PlaceName"].ToString());
                    string strPlaceNameLis = dt.Rows[i]["PlaceNameLis"].ToString() == "" ? "&nbsp;" : Server.HtmlEncode(dt.Rows[i]["PlaceNameLis"].ToString());

                    string strModify = "<img src='../Image/Gridbutton/dot_6.gif' style='cursor:hand' onclick='Modify();'/>";
                    string strDelete = "<img src='../Image/Gridbutton/delete.gif' style='cursor:hand' onclick='Delete()'/>";

                    // The first cell is hidden and holds the site ID for the Modify and Delete
                    // scripts. The last two cells hold the modify and delete icons.
                    strInfo = strInfo + "<tr align='center'>" + "<td  style='display:none'>" + strPlaceID + "</td>" + "<td>" + strPlaceName + "</td>"
                         + "<td>" + strPlaceNameLis + "</td>"
                         + "<td><label dir='ltr'>" + strModify + "</label></td>" + "<td><label dir='ltr2'>" + strDelete + "</label></td>"
                         + "</tr>";
                }
            }
            return strInfo;
        }

        /// <summary>
        /// 查询采集部位信息表（登录医院的）
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public DataTable dtSpecimenPlaceTable()
        {
            // The hospital comes from session. Without a session hospital the method returns null.
            string strSessionHospitalID = HisControl.HisLogin.SessionHospitalID();
            if (strSessionHospitalID == null)
            {
                return null;
            }
            return BLL.Exam.Exam_Report.GetPlaceNameTable(strSessionHospitalID);
        }

        /// <summary>
        /// 保存标本采集部位数据
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public bool SaveBilingualSpecimenPlace(string strPlaceID, string strPlaceName, string strOldPlaceNameLis, string strPlaceNameLis, string strFlag, string strHospitalID)
        {
            // strOldPlaceNameLis is the LIS name before editing, passed together with the new one
            // and the mode flag.
            return BLL.Exam.Exam_Report.SaveBilingualSpecimenPlace(strPlaceID, strPlaceName, strOldPlaceNameLis, strPlaceNameLis, strFlag, strHospitalID);
        }

        /// <summary>
        /// 删除标本采集部位数据
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public bool DelBilingualSpecimenPlace(string strPlaceName, string strPlaceNameLis, string strHospitalID)
        {
            return BLL.Exam.Exam_Report.DelBilingualSpecimenPlace(strPlaceName, strPlaceNameLis, strHospitalID);
        }

        /// <summary>
        /// 查询标本采集部位数据是是否已存在
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public bool IsExistBilingualSpecimenPlace(string strPlaceName, string strPlaceNameLis, string strHospitalID) 
        {
            // Returns true when the count is zero, meaning no such site mapping exists yet.
            int i = BLL.Exam.Exam_Report.IsExistBilingualSpecimenPlace(strPlaceName, strPlaceNameLis, strHospitalID);
            if (i == 0)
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
