/*
 * Maintains question types using three panels on one page: a grid listing (PanelShow), an add form
 * (PanelAdd) and an update form (PanelUpdate). Each button handler toggles which panel is visible
 * and calls BindGrid to reload the grid from DAL.QuestionTypeDAL. Selecting a grid row stores that
 * type's id in view state through typeId, so the later update postback still knows which row to
 * change. Deleting first asks DAL.QuestionDAL whether any question uses the type. When opened with
 * "ButType", a return button sends the user back to the referring page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Exam.Modules.Sys
{
	/// <summary>
	/// admin_QuestionType 的摘要说明。
	/// </summary>
	public class admin_QuestionType : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Button btuAddType;
		protected System.Web.UI.WebControls.Button btn_Return;
		protected System.Web.UI.WebControls.Panel PanelAdd;
		protected System.Web.UI.WebControls.Panel PanelUpdate;
		protected System.Web.UI.WebControls.Panel PanelShow;
		protected System.Web.UI.WebControls.DropDownList DropTypeAdd;
		protected System.Web.UI.WebControls.DropDownList DropTypeUpdate;
		protected System.Web.UI.WebControls.TextBox txtUpdateType;		
		/// <summary>
		/// Data-access object shared by every grid load, name check, insert, update and delete on
		/// this page.
		/// </summary>
		private DAL.QuestionTypeDAL qtDal = new global::Exam.Modules.DAL.QuestionTypeDAL();
		protected System.Web.UI.WebControls.Button ButRut;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Backed by view state so the id chosen in DataGrid1_SelectedIndexChanged survives until
		/// Button2_Click; it reads as an empty string before any row is selected.
		/// </summary>
		private string typeId
		{
			get
			{
				object v=ViewState["typeId"];
				return v==null?"":(string)v;
			}
			set
			{
				ViewState["typeId"]=value;
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{

				if (Request["ButType"] != null)
				{
					this.ButRut.Visible=true;
					// The referring path is saved in the label, whose text persists across
					// postbacks, so ButRut_Click can still return there later; without a referrer
					// it falls back to admin_ExamPaper.aspx.
					Label1.Text=Request.UrlReferrer != null ? Request.UrlReferrer.AbsolutePath : "admin_ExamPaper.aspx";
				}
				
				BindGrid();
			}
		}
		/// <summary>
		/// Exceptions are swallowed, so a failed load leaves the grid without new data instead of
		/// showing an error.
		/// </summary>
		private void BindGrid()
		{
			try
			{
				this.DataGrid1.DataSource = qtDal.GetQuestionType();
				this.DataGrid1.DataBind();
			}
			catch (Exception err)
			{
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
			this.DataGrid1.PreRender += new System.EventHandler(this.DataGrid1_PreRender);
			this.DataGrid1.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_DeleteCommand);
			this.DataGrid1.SelectedIndexChanged += new System.EventHandler(this.DataGrid1_SelectedIndexChanged);
			this.btuAddType.Click += new System.EventHandler(this.btuAddType_Click);
			this.ButRut.Click += new System.EventHandler(this.ButRut_Click);
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);


		}
		#endregion

		private void btuAddType_Click(object sender, System.EventArgs e)
		{
			this.PanelAdd.Visible=true;
			this.PanelShow.Visible=false;
		}

		private void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            this.PanelShow.Visible=false;
			this.PanelUpdate.Visible=true;
			// Cell 0 holds the type id and cell 1 holds its name; the order follows the grid's
			// column layout.
			typeId=(DataGrid1.SelectedItem.Cells[0].Text);
			this.txtUpdateType.Text=(DataGrid1.SelectedItem.Cells[1].Text);							
			this.DropTypeUpdate.SelectedValue=qtDal.GetQtBasictype(typeId);
		}		

		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			this.PanelAdd.Visible=false;
			this.PanelShow.Visible=true;
			BindGrid();
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			this.PanelShow.Visible=true;
			this.PanelUpdate.Visible=false;	
			BindGrid();
		}

		private void btn_Save_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.txtTypeName.Text.Trim()=="")
				{
					Response.Write("<script>alert('题型不能为空!')</script>");
					return;
				}
				// A false result from TypeInspect is treated as "name already exists" and stops
				// the insert.
				if (!qtDal.TypeInspect(this.txtTypeName.Text))
				{
					Response.Write("<script>alert('该题型已存在!')</script>");
					return;					
				}
				DAL.QuestionType QTInfo=new global::Exam.Modules.DAL.QuestionType();
				QTInfo.basictype=DropTypeAdd.SelectedValue;
				QTInfo.type_name=this.txtTypeName.Text;		
				this.qtDal.InsertType(QTInfo);
				this.PanelAdd.Visible=false;
				this.PanelShow.Visible=true;
				BindGrid();				
			}
			catch (Exception err)
			{
			}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.txtUpdateType.Text.Trim()=="")
				{
					Response.Write("<script>alert('题型不能为空!')</script>");
					return;
				}
				// The duplicate check is waived when the name is unchanged, e.g. saving type "X"
				// as "X" fails TypeInspect but matches GetTypeNameById(typeId) and so proceeds.
				if (!qtDal.TypeInspect(this.txtUpdateType.Text) && this.txtUpdateType.Text!=qtDal.GetTypeNameById(typeId))
				{
					Response.Write("<script>alert('该题型已存在!')</script>");
					return;					
				}
				
				
				DAL.QuestionType QTInfo=new global::Exam.Modules.DAL.QuestionType();
			    QTInfo.basictype=DropTypeUpdate.SelectedValue;
				QTInfo.type_name=this.txtUpdateType.Text;		
				// typeId comes from view state, set when the row was selected in the grid.
				QTInfo.type_id=typeId;
				this.qtDal.UpdateType(QTInfo);
				this.PanelShow.Visible=true;
				this.PanelUpdate.Visible=false;
				BindGrid();				
			}
			catch (Exception err)
			{
			}
		}

		private void DataGrid1_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			DAL.QuestionDAL qdal=new global::Exam.Modules.DAL.QuestionDAL();
			// Cell 0 of the clicked row is the type id, the same column read on selection.
			string strv=e.Item.Cells[0].Text;
			// A true result means questions still reference this type, so deletion is refused
			// before any delete is attempted.
			if(qdal.QuestionCountByType(strv))
			{
				Response.Write("<script>alert('该题型已经被使用不能删除!')</script>");
				return;
			}

			try
			{
				qtDal.DeleteType(strv);
			}
			catch(Exception err)
			{
				// A failed delete reports the same in-use message, and the grid is rebound either
				// way.
				Response.Write("<script>alert('该题型已经被使用不能删除!')</script>");
			}
			BindGrid();
		}

		private void DataGrid1_PreRender(object sender, System.EventArgs e)
		{
			// j starts at 1, so the first row (i = 0) gets Row0, the second Row1, and so on
			// alternately; each row's mouseout handler restores its own class after the SelRow
			// hover.
			int j=1;
			for(int i=0;i<DataGrid1.Items.Count;i++)
			{
				if (j%2 == 1)
				{
                    DataGrid1.Items[i].Attributes.Add("onmouseover","this.className='SelRow'");
                    DataGrid1.Items[i].CssClass="Row0";
					DataGrid1.Items[i].Attributes.Add("onmouseout","this.className='Row0'");
				}
				else
				{   
					
					DataGrid1.Items[i].Attributes.Add("onmouseover","this.className='SelRow'"); 
					DataGrid1.Items[i].CssClass="Row1";
					DataGrid1.Items[i].Attributes.Add("onmouseout","this.className='Row1'");
				}
				j++;	 		
			}
		}

		private void ButRut_Click(object sender, System.EventArgs e)
		{
			// Goes back to the path stored in Label1 on the first load.
			Response.Redirect(Label1.Text);
		}
	}
}
