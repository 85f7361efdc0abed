/*
 * Lists the rows of the Type table, highest type_Id first, in a Repeater paged by an AspNetPager.
 * The first request binds the first page. Each page change stores the new index on the pager and
 * binds again with the same query, and adding goes to admin_Type_Edit.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.ApplicationBlocks.Data;

using WelroVex;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// admin_Type 的摘要说明。
	/// </summary>
	public class admin_Type : System.Web.UI.Page{		
		public Config conn = new Config(); // 数据库连接对象


        protected System.Web.UI.WebControls.Repeater rpt;
     
        protected AspNetPager pager;	
	
		#region 加载页
		public void Page_Load(object src, System.EventArgs e){
			if (this.Page.IsPostBack== false){
				this.Init_Prop();
				this.Init_Data();

			}
		}
		#endregion


	  #region 初始化数据控件属性
		private void Init_Prop() {}
		#endregion
        
     		#region 初始化页面
            private void Init_Data() {
                // The same query and controls are used in every rebind below, so the list order
                // and paging stay the same throughout.
                conn.BindCtrl("Type", "Select * from Type order by type_Id desc", rpt, pager);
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
        private void InitializeComponent() {
            this.pager.PageChanged += new WelroVex.PageChangedEventHandler(this.pager_PageChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion

          private void btn_Add_Click(object sender, System.EventArgs e)
          {
              // No id is passed, so the edit page opens in add mode.
              Response.Redirect("admin_Type_Edit.aspx");
          }
       

          private void pager_PageChanged(object src, WelroVex.PageChangedEventArgs e)
          {
              // The new index is stored on the pager before the pager is handed to BindCtrl.
              pager.CurrentPageIndex = e.NewPageIndex;
              conn.BindCtrl("Type", "Select * from Type order by type_Id desc", rpt, pager);
          }



          private void message_item_id_SelectedIndexChanged(object sender, System.EventArgs e)
          {
              conn.BindCtrl("Type", "Select * from Type order by type_Id desc", rpt, pager);
              
          }
		
	}
}
