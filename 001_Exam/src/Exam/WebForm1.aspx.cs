/*
 * Logs in an account of the kind picked by the radio buttons. The first load resets the Nm and Pwd
 * cookies to empty values that expire in an hour. Submitting counts matching rows in the role's
 * table; on a match it stores the ID in the Nm cookie and the password in session, then redirects
 * to that role's page.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace Exam
{
	/// <summary>
	/// WebForm1 的摘要说明。
	/// </summary>
	public class WebForm1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.RadioButton RadioButton1;
		protected System.Web.UI.WebControls.RadioButton RadioButton2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;

		protected string Class;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				// Runs only on the first GET, so a visit to the login page clears the previous
				// values.
				HttpCookie cNm=new HttpCookie("Nm","");
				HttpCookie cPwd=new HttpCookie("Pwd","");
				DateTime dtNow = System.DateTime.Now;
				cNm.Expires=dtNow.AddHours(1);
				cPwd.Expires=dtNow.AddHours(1);
				Response.Cookies.Add(cNm);
				Response.Cookies.Add(cPwd);			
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
			myConnection.Open();
			try
			{
			String Lx,Target;
			// RadioButton1 selects the 考生 table and stu.aspx; any other state selects 导师 and
			// tech.aspx.
			if (RadioButton1.Checked==true)
			{
				Lx = "考生";
				Target = "stu.aspx";
			}
			else
			{
				Lx = "导师";
				Target = "tech.aspx";
			}
			string SqlS;
			int StuCount;
			// Matches rows whose 审核 column is '1'; a right password on any other row still counts
			// as zero.
			SqlS = "select count(*) from " + Lx + " where id=@Id and 密码=@Pwd and 审核='1'";
			SqlCommand MyComm = new SqlCommand(SqlS,myConnection);
			MyComm.Parameters.Add(new SqlParameter("@Id", TextBox1.Text));
			MyComm.Parameters.Add(new SqlParameter("@Pwd", TextBox2.Text));
			StuCount = (int)MyComm.ExecuteScalar();
			if (StuCount > 0)
			{
				// Only the ID goes to the cookie, for one hour; the password stays in server
				// session.
				HttpCookie cNm=new HttpCookie("Nm",TextBox1.Text);
				Session["Pwd"]=TextBox2.Text;
				DateTime dtNow = System.DateTime.Now;
				cNm.Expires=dtNow.AddHours(1);
				Response.Cookies.Add(cNm);

				myConnection.Close();
				Response.Redirect(Target);
			}
			else
			{
				Response.Write("用户名或密码错误!如果是账号被锁,请联系管理员!");
				myConnection.Close();
			}
			}
			finally
			{
				// Redirect ends the request by throwing, so this also runs then; Close on a closed
				// connection does nothing.
				myConnection.Close();
			}
		}

		private void LinkButton1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void LinkButton2_Click(object sender, System.EventArgs e)
		{
		
		}

	}
}
