/*
 * Adds a row to the Type table or renames one; it is reached from the admin_Type list. An id query
 * value switches to edit mode: the first request loads that row's Name into the text box, and Save
 * updates it. Without an id, Save inserts a new row. Both buttons return to Admin_Type.aspx.
 */
namespace Exam.Modules.Sys
{
	using System;
	using System.Data.SqlClient;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// admin_Type_Edit 的摘要说明。
	/// </summary>
	public class admin_Type_Edit1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox Name;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Button btn_Return;

		protected Config conn = new Config(); // 数据库连接对象

		#region 加载页
		public void Page_Load(object src, System.EventArgs e)
		{
			// Skipped on postback so the Name the user typed is not reloaded over before
			// btn_Save_Click reads it.
			if (this.Page.IsPostBack==false)
			{
				this.Init_Prop();
				this.Init_Data();
			}
		}
		#endregion

		#region 初始化数据控件属性
		private void Init_Prop() 
		{
			// 设置按钮样式
			Control[] ctrl = {this.btn_Save,this.btn_Return};
			conn.CtrlAttributes(ctrl, "htc_btn"); 

			// 设置文本框样式
			Control[] ctrl_txt = {this.Name};
			conn.CtrlAttributes(ctrl_txt, "htc_txt");
		}
		#endregion

		#region 初始化页面
		private void Init_Data()
		{
			if (this.Request["id"]!=null)
			{
				Control[] ctrl_txt = { this.Name};
				string[] column_Txt = {"Name"};				
				// Convert.ToInt32 throws on a non-numeric id before anything is concatenated into
				// the SQL text.
				conn.Detail(column_Txt, ctrl_txt,"Select * from Type where type_Id="+Convert.ToInt32(this.Request["id"]).ToString());
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN:该调用是 ASP.NET Web 窗体设计器所必需的。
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

		private void btn_Save_Click(object sender, System.EventArgs e)
		{
			SqlParameter[] param;
			string sql;

			// No id means insert; only the Name is stored, and the table supplies everything else.
			if (this.Request["id"]==null)
			{				
				// 添加新记录
				param = new SqlParameter[]{ 
											  this.conn.MakeParam("@name", Name.Text)};
				sql = "insert into Type(name) values(@name)";
				this.conn.RunProc(sql,param);
			}
			else
			{
				// 修改记录
				sql = "update Type set name=@name where Type_id=@id";
				param = new SqlParameter[]{
											  this.conn.MakeParam("@Id", this.Request["Id"].ToString()),
											  this.conn.MakeParam("@name",Name.Text)};
				this.conn.RunProc(sql,param);
			}
			// Reached after either branch, so saving always returns to the list.
			Response.Redirect("Admin_Type.aspx");
		}

		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Admin_Type.aspx");
		}
	}
}
