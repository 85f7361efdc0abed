/*
 * Code-behind for a page that adds or edits a Person row, depending on whether the request carries
 * an id. On the first request it styles the controls through Config. Given an id, it also loads
 * that Person row into the text boxes and the Sex list. On save, no id means an insert of six
 * fields followed by an alert. An id means an update of that row followed by a redirect to
 * Admin_Person.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// Person_Edit 的摘要说明。
	/// </summary>
	public class Person_Edit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Button btn_Return;
		protected System.Web.UI.WebControls.TextBox txt_Name;
		protected System.Web.UI.WebControls.TextBox Name;
		protected System.Web.UI.WebControls.TextBox User_Id;
		protected System.Web.UI.WebControls.TextBox Pwd;
		protected System.Web.UI.WebControls.TextBox Age;
		protected System.Web.UI.WebControls.DropDownList Sex;
		protected System.Web.UI.WebControls.TextBox Speciality;
		protected Config conn=new Config();
		public string TopUrl = "";
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request initialises the page, so values restored on postback are not
			// replaced.
			if (!this.Page.IsPostBack)
			{
				Init_Prop();
				Init_Data();
			}
		}

		/// <summary>
		/// 控件初始化创建属性
		/// </summary>
		private void Init_Prop()
		{
			Control[] ctrls={btn_Save,btn_Return};
			conn.CtrlAttributes(ctrls,"htc_btn");
			ctrls=new Control[]{Name,User_Id,Pwd,Age,Speciality};
			conn.CtrlAttributes(ctrls,"htc_txt");


		}
		
		private void Init_Data()
		{
			if(Request["id"]!=null)
			{
				Control [] ctrls={Name,User_Id,Pwd,Age,Speciality};
				string [] txtFld={"Name","User_Id","Pwd","Age","Speciality","Introduction"},
						dropFld={"Sex"},chkboxFld={""};
				int id;
				// A non-numeric id leaves id at 0, so the select then matches Person_Id=0.
				int.TryParse(Request["id"].ToString(),out id);
				conn.Detail(txtFld,ctrls,dropFld,ref chkboxFld,"Select * from Person where Person_Id="+id.ToString());
				// Binding comes after Detail so the list has items when SelCtrl picks the one
				// named by dropFld[0].
				conn.BindCtrl("0,1","女,男",Sex);
				conn.SelCtrl(dropFld[0],Sex);
			}
			else conn.BindCtrl("0,1","女,男",Sex);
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
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void imgbtn_Return_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{

		}

		private void btn_Save_Click(object sender, System.EventArgs e)
		{
			
			// The same id query value that Init_Data used decides between insert and update, so
			// the page saves the way it was loaded.
			if(Request["id"]==null)
			{
				// The insert writes only these six columns.
				string strSql="insert into Person(name,User_Id,Pwd,Sex,Age,Speciality) values(@name,@User_Id,@Pwd,@Sex,@Age,@Speciality)";
				SqlParameter[] prams=
				{
					conn.MakeParam("@name",Name.Text),
					conn.MakeParam("@User_Id",User_Id.Text),
					conn.MakeParam("@Pwd",Pwd.Text),
					conn.MakeParam("@Sex",Sex.SelectedItem.Value),
					conn.MakeParam("@Age",Age.Text),
					conn.MakeParam("@Speciality",Speciality.Text)
				};
				conn.RunProc(strSql,prams);
				conn.Alert("注册成功",this.Page);
			}
			else
			{
				string strSql="update Person set name=@name,User_Id=@User_Id,Pwd=@Pwd,Sex=@Sex,Age=@Age,Speciality=@Speciality where Person_Id=@id";
				SqlParameter[] prams=
				{
					conn.MakeParam("@Id",Request["Id"].ToString()),
					conn.MakeParam("@name",Name.Text),
					conn.MakeParam("@User_Id",User_Id.Text),
					conn.MakeParam("@Pwd",Pwd.Text),
					conn.MakeParam("@Sex",Sex.SelectedItem.Value),
					conn.MakeParam("@Age",Age.Text),
					conn.MakeParam("@Speciality",Speciality.Text)
				};
				conn.RunProc(strSql,prams);
				// After an update the user goes back to the list page, whereas an insert stays on
				// this page and shows an alert.
				Response.Redirect("Admin_Person.aspx");
			}
		}
		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			// Return leaves without saving, dropping any edits in the form.
			Response.Redirect("Admin_Person.aspx");
		}


	}
}
