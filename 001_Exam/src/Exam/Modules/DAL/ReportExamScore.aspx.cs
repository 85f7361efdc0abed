/*
 * Shows a Crystal report of exam scores, filtered by an ExamScoreInfo kept in session under
 * "ExamScore", and exports that report for download. On every load, GetDataTable fills the report
 * object rep from the data layer and attaches it to the viewer. The export handler then writes rep
 * to a uniquely named file in the configured upload folder and passes the file name to the data
 * layer's download helper. It deletes the file and ends the response. rep is closed and disposed
 * on unload, so it lives for one request only.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using System.Configuration;

namespace Exam.Modules.DAL
{
	/// <summary>
	/// ReportExamScore 的摘要说明。
	/// </summary>
	public class ReportExamScore : System.Web.UI.Page
	{
		private ReportExam rep=new ReportExam();
		private AdminExamDAL exDal = new AdminExamDAL();
		protected System.Web.UI.WebControls.DropDownList ddlFormat;
		protected System.Web.UI.WebControls.Button btnPrint;
		protected System.Web.UI.WebControls.Button btnExport;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
	
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the export click handler, which relies on rep already having its data
			// source for this request.
			GetDataTable();
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// rep belongs to this page instance and is released on every request, including
			// postbacks.
			rep.Close();
			rep.Dispose();
		}

		

		public void GetDataTable() 
		{
			if (Session["ExamScore"] != null)
			{
				ExamScoreInfo edt = (ExamScoreInfo)Session["ExamScore"];
				DataTable dtAdmin = exDal.GetExamScoreTable(edt);
			
				// An empty result shows an alert and leaves the viewer with no report source.
				if (dtAdmin.Rows.Count>0)
				{
					rep.SetDataSource(dtAdmin);
					CrystalReportViewer1.ReportSource = rep;
				}
				else
				{
					Response.Write("<script>alert('当前没有任何数据!!')</script>");
				}
			}
		}


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
				
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
		#region 导出报表
		private void btnExport_Click(object sender, System.EventArgs e)
		{
			string tempPath;
			// The GUID in "N" format is 32 hex digits without hyphens, so concurrent exports get
			// distinct names; "Output.pdf" is then appended directly, as in "<guid>Output.pdf".
			tempPath = Server.MapPath(ConfigurationSettings.AppSettings["FileupLoadPath"]) + Guid.NewGuid().ToString("N");
			DiskFileDestinationOptions myDiskFileDestinationOptions = new DiskFileDestinationOptions();
			rep.ExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
			// The selected item's display text must match one of these four labels exactly to
			// choose a format.
			switch (ddlFormat.SelectedItem.Text)
			{
				case "Rich Text (RTF)":
					rep.ExportOptions.ExportFormatType = ExportFormatType.RichText;
					myDiskFileDestinationOptions.DiskFileName = tempPath + "Output.rtf";
					break;
				case "Portable Document (PDF)":
					rep.ExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;
					myDiskFileDestinationOptions.DiskFileName = tempPath + "Output.pdf";
					break;
				case "MS Word (DOC)":
					rep.ExportOptions.ExportFormatType = ExportFormatType.WordForWindows;
					myDiskFileDestinationOptions.DiskFileName = tempPath + "Output.doc";
					break;
				case "MS Excel (XLS)":
					rep.ExportOptions.ExportFormatType = ExportFormatType.ExcelRecord;
					myDiskFileDestinationOptions.DiskFileName = tempPath + "Output.xls";
					break;
			}
			rep.ExportOptions.DestinationOptions = myDiskFileDestinationOptions;
			rep.Export();
			ExportReport(myDiskFileDestinationOptions.DiskFileName);
		}

		private void ExportReport(string diskFileName)
		{
			Response.Clear();
			Response.Buffer = true;
			this.Response.Charset="utf-8";
			// The last four characters of the name pick the download header; each of the four
			// extensions is exactly four characters, for example ".pdf".
			switch (diskFileName.Substring(diskFileName.Length-4))
			{
				case ".xls":
					Response.AppendHeader("Content-Disposition", "attachment;filename=FileFlow.xls");
					// Only the bare file name is passed, not the full temporary path.
					this.exDal.DownLoadFile(System.IO.Path.GetFileName(diskFileName), this.Page);
					break;
				case ".rtf":
					Response.AppendHeader("Content-Disposition", "attachment;filename=FileFlow.rtf");
					this.exDal.DownLoadFile(System.IO.Path.GetFileName(diskFileName), this.Page);
					break;
				case ".doc":
					Response.AppendHeader("Content-Disposition", "attachment;filename=FileFlow.doc");
					this.exDal.DownLoadFile(System.IO.Path.GetFileName(diskFileName), this.Page);
					break;
				case ".pdf":
					Response.AppendHeader("Content-Disposition", "attachment;filename=FileFlow.pdf");
					this.exDal.DownLoadFile(System.IO.Path.GetFileName(diskFileName), this.Page);
					break;
			}
			// The temporary export is deleted after the download helper returns, before the
			// response is ended.
			System.IO.File.Delete(diskFileName);
			Response.End();
		}	
		#endregion
	}
}
