/*
 * Lets a 导师 view the scores of one paper and filter them by grade band. Every request checks the
 * 导师 login. The first one saves the query id in Session["Id"] and binds all rows of the table
 * named Mark plus that id. Button1_Click reuses the saved id and keeps the rows whose Mark reaches
 * the chosen band's threshold.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Exam
{
	/// <summary>
	/// TechQ 的摘要说明。
	/// </summary>
	public class TechQ :System.Web.UI.Page
	{
		 System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Label Label3;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string nm = Request.Cookies["Nm"] == null ? null : Request.Cookies["Nm"].Value;
			if (!new UserCK("导师", nm, Session["Pwd"] as string).LogCK()) Response.Redirect("Login.aspx");
			if(!IsPostBack)
			{
				String msg0=Request["Id"];
			
				this.Label1.Text="试卷信息查看";
				
				this.Label2.Text="得分";
				this.DropDownList1.Items.Add("全部");
				this.DropDownList1.Items.Add("及格");
				this.DropDownList1.Items.Add("良好");
				this.DropDownList1.Items.Add("优秀");
			   	Session["Id"]=msg0;
			    // Doubling each ] keeps the id inside the bracketed table name: id "a]b" gives
			    // [Marka]]b], and a missing id gives [Mark].
			    String sql0="select * from [Mark"+(""+msg0).Replace("]","]]")+"]";
				try{
				System.Data.SqlClient.SqlDataAdapter myCommand;
				myCommand=new SqlDataAdapter(sql0,myConnection);
				System.Data.DataSet myDataSet=new DataSet();
				myCommand.Fill(myDataSet);
				DataGrid1.DataSource=myDataSet;
				DataGrid1.DataBind();
				this.Label3.Text="已考试人数:"+this.DataGrid1.Items.Count.ToString();
				}
				catch
				{Response.Redirect("Login.aspx");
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.DataGrid1.SelectedIndexChanged += new System.EventHandler(this.DataGrid1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion


		private void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			int bb=0;	
			// Maps the band to a minimum mark: 全部 0, 及格 60, 良好 75, 优秀 85; any other value keeps 0.
			switch(this.DropDownList1.SelectedValue)
			{case "全部":bb=0;break;
			 case "及格":bb=60;break;
			 case "良好":bb=75;break;
			 case "优秀":bb=85;break;
			 default:break;
			}
             
			 // Session["Id"] comes from an earlier first load of this page; without it the query
			 // targets [Mark].
			 string sql0="select * from [Mark"+(""+Session["Id"]).Replace("]","]]")+"] where Mark>='"+bb+"'";
			System.Data.SqlClient.SqlDataAdapter myCommand;
			myCommand=new SqlDataAdapter(sql0,myConnection);
			System.Data.DataSet myDataSet=new DataSet();
			myCommand.Fill(myDataSet);
			DataGrid1.DataSource=myDataSet;
			DataGrid1.DataBind();
		}
	}
}
