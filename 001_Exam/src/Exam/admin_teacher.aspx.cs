/*
 * Shows a paged list of Person rows whose Limit_Id is not 3, joined to Limit so each row carries
 * its role name as Limitname, newest first. Page changes rerun the same query through
 * conn.BindCtrl with the repeater and pager. GetSex turns the stored sex code into a display
 * label.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Exam
{
	/// <summary>
	/// admin_teacher 的摘要说明。
	/// </summary>
	public class admin_teacher : System.Web.UI.Page
	{
		public Config conn=new Config();
		protected System.Web.UI.WebControls.Button btn_Add;
		protected System.Web.UI.WebControls.Repeater rpt;
		protected WelroVex.AspNetPager pager;

		public void Page_Load(object src, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				
				Init_Prop();
				Init_Data();
				
			}
		}

		private void Init_Prop()
		{
			conn.CtrlAttributes(new Control[]{btn_Add},"htc_btn");
		}

		private void Init_Data()
		{
			// The first argument repeats the query's Limit_Id filter, and the join adds the role
			// name column used for display.
			conn.BindCtrl("Person where Limit_Id<>'3'","Select Person.*,Limit.name as Limitname from Person,Limit where Person.Limit_Id<>'3' and Person.Limit_id=Limit.Limit_id order by Person_id desc",rpt,pager);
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
			this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
			this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btn_Add_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_teacher_Edit.aspx");
		}

		private void pager_PageChanged(object src, WelroVex.PageChangedEventArgs e)
		{
			// The pager is given its new index before the query is rebound through it.
			pager.CurrentPageIndex =e.NewPageIndex;
			conn.BindCtrl("Person where Limit_Id<>'3'","Select Person.*,Limit.name as Limitname from Person,Limit where Person.Limit_Id<>'3' and Person.Limit_id=Limit.Limit_id order by Person_id desc",rpt,pager);
		}

		private void message_item_id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			conn.BindCtrl("Person where Limit_Id<>'3'","Select Person.*,Limit.name as Limitname from Person,Limit where Person.Limit_Id<>'3' and Person.Limit_id=Limit.Limit_id order by Person_id desc",rpt,pager);
		}

		/// <summary>
		/// Only "0" maps to the female label; any other value, including empty, gives the male
		/// label.
		/// </summary>
		public string GetSex(string Sex)
		{
			if (Sex=="0")
			{
				return "女";
			}
			else
			{
				return "男";
			}
		}
	}
}
