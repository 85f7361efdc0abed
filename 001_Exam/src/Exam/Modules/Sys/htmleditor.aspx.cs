/*
 * Hosts a FreeTextBox rich-text editor and sets it to its Advanced configuration on every load.
 * Button2 closes the browser window.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FreeTextBoxControls;


/// <summary>
///HtmlEditor 的摘要说明
///</summary>
namespace Exam.Modules.Sys
{
	public class HtmlEditor : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected FreeTextBoxControls.FreeTextBox FreeTextBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			FreeTextBox1.AutoConfigure=AutoConfigure.Advanced;
		}
	
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
	
		private void InitializeComponent()
		{    
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// The startup script is written near the end of the form, so the window closes once
			// the page comes back from the postback.
			this.Page.RegisterStartupScript("","<script>window.close();</script>");
		}
	}	
}
