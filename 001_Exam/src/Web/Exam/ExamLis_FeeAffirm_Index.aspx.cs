/*
 * Search pane for fee confirmation: it sets the title, fills both bill date boxes with today's
 * date on the first request only, and appends the clinic departments of the session hospital to
 * the ordering department list.
 */
using System;
using System.Data;

namespace Web.Exam
{
    public partial class ExamLis_FeeAffirm_Index : System.Web.UI.Page
    {
        private string strHospitalID = "";
        //状态
        private string Flag = "";
        private string strSQL = " ";

        protected void Page_Load(object sender, EventArgs e)
        {
            HisControl.HisLogin.ChkSession("");
            HisControl.HisLogin.SetHeaderNoCache();
            strHospitalID = Session["HospitalID"].ToString();
            TitleTool1.Add("费用确认", "");

            if (!this.IsPostBack)
            {
                txt_BillDate_Start.Text = DateTime.Now.ToString("yyyy-MM-dd");
                txt_BillDate_End.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
            // Runs on every request, outside the first-request check.
            BindDept(strHospitalID);

        }

        /// <summary>
        /// 科室绑定
        /// </summary>
        /// <param name="strHospitalID"></param>
        private void BindDept(string strHospitalID)
        {
            DataTable dt = BLL.Exam.Exam_base.GetClinicDept(strHospitalID);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Inserting at Items.Count appends, so the list keeps the table's row order,
                // showing DeptName with DeptID as the value.
                ddl_OrderDept.Items.Insert(ddl_OrderDept.Items.Count, new System.Web.UI.WebControls.ListItem(dt.Rows[i]["DeptName"].ToString(), dt.Rows[i]["DeptID"].ToString()));
            }

        }


    }
}
