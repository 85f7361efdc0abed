/*
 * Prints one exam report, but only when the ExamNo and HospitalID query values are present and the
 * hospital matches the session's. A stored report path longer than two characters redirects to
 * that report. Otherwise the report row is rendered through a local RDLC report from the
 * hospital's report folder.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BLL.Exam;
using DAL;
using HisControl;
using Microsoft.Reporting.WebForms;
using BLL.Admin;

namespace Web.Exam
{
    public class Exam_Report_Print : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ReportViewer ReportViewer1;

        public string strHospitalID = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Expires = -1;
            HisLogin.ChkSession("");
            HisLogin.SetHeaderNoCache();
            strHospitalID = Session["HospitalID"].ToString();
            // Without ExamNo, or with a HospitalID that differs from the session's, nothing is
            // loaded and the viewer stays empty.
            if (Request.QueryString["ExamNo"] != null && Request.QueryString["HospitalID"] != null && Request.QueryString["HospitalID"].ToString() == strHospitalID)
            {
                string strExamNo = Request.QueryString["ExamNo"].ToString();
                strHospitalID = Request.QueryString["HospitalID"].ToString();
                DataBindReportView(strExamNo, strHospitalID);
            }
        }

        /// <summary>
        /// 绑定报表内容
        /// </summary>
        private void DataBindReportView(string strExamNo, string strHospitalID)
        {
            DataTable dt = Exam_Report.GetReportInfo(strExamNo, strHospitalID);

            // Exactly one report row is required; none or several show an alert and close the top
            // window.
            if (dt.Rows.Count == 1)
            {
                string strReportPath = dt.Rows[0]["报告路径"].ToString();
                // A path of three or more characters counts as a stored report. One containing
                // HTTP: or HTTPS: anywhere, in any case, is followed as it stands, and any other
                // path is placed under /reportpic/.
                if (strReportPath.Length > 2)
                {
                    if (strReportPath.ToUpper().IndexOf("HTTP:") >= 0 || strReportPath.ToUpper().IndexOf("HTTPS:") >= 0)
                    {
                        Response.Redirect(strReportPath);
                    }
                    else
                    {
                        Response.Redirect("/reportpic/" + strReportPath);
                    }
                    // Response.Redirect ends the response by default; the return also keeps the
                    // RDLC rendering from running.
                    return;
                }
                string strReportUrl = Print_Model.get_ReportPath(Session["HospitalID"].ToString());

                //加载打印访问的Report.rdlc文件
                ReportViewer1.LocalReport.ReportPath = Server.MapPath(strReportUrl + "/Report_Exam_ExamReport.rdlc");
                // The name 检查报告表 must match the dataset name the RDLC file uses; clearing first
                // leaves this table as the only data source.
                ReportDataSource DataSource = new ReportDataSource("检查报告表", dt);
                ReportViewer1.LocalReport.DataSources.Clear();
                ReportViewer1.LocalReport.DataSources.Add(DataSource);
                ReportViewer1.LocalReport.Refresh();
            }
            else
            {
                Response.Write("<script>alert('没有打印数据的信息！');top.close();</script>");
            }
        }
    }

}
