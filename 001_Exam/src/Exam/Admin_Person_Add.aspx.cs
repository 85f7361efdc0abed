/*
 * Lets an administrator add, edit or view a single Person record whose Limit_Id is 3. On the first
 * request Init_Prop styles the controls and Init_Data fills the form. With an "id" in the query
 * string the stored row is loaded, and a "Year" value then selects edit mode while its absence
 * selects a view mode that shows only a close button. Without an id, the form is pre-filled from
 * the Spec, Year, class and academy values sent by the list page. btn_Save_Click inserts when
 * there is no id and updates otherwise, and the update path redirects back to Admin_Person.aspx
 * with the form's filter values.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Exam
{
	/// <summary>
	/// Admin_Person_Add的摘要说明。
	/// </summary>
	public class Admin_Person_Add : System.Web.UI.Page
	{
		/// <summary>
		/// Shared helper for every query, control binding and alert on this page.
		/// </summary>
		protected Config conn=new Config();
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Button btn_Return;
		protected System.Web.UI.WebControls.TextBox txt_Name;
		protected System.Web.UI.WebControls.TextBox Name;
		protected System.Web.UI.WebControls.TextBox User_Id;
		protected System.Web.UI.WebControls.TextBox Pwd;
		protected System.Web.UI.WebControls.TextBox Age;
		protected System.Web.UI.WebControls.DropDownList Sex;
		protected System.Web.UI.WebControls.TextBox Speciality;
		protected System.Web.UI.WebControls.DropDownList Limit_Id;
		protected System.Web.UI.WebControls.DropDownList YearDrop;
		protected System.Web.UI.WebControls.DropDownList ClassDrop;
		public string TopUrl="";
		protected System.Web.UI.WebControls.Button ButClose;
		protected System.Web.UI.WebControls.TextBox txtIntroduction;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request fills the form; on a postback the controls keep the user's
			// edits through view state, and reloading would overwrite them.
			if (!this.Page.IsPostBack)
			{   
				Init_Prop();
				Init_Data();	 
                
			}
		}

		/// <summary>
		/// Passes the buttons and text boxes to conn.CtrlAttributes with the keys htc_btn and
		/// htc_txt; any exception is swallowed so a styling failure never stops the page from
		/// loading.
		/// </summary>
		private void Init_Prop()
		{
			try
			{
				conn.CtrlAttributes(new Control[]{btn_Save,btn_Return},"htc_btn");
				conn.CtrlAttributes(new Control[]{Name,User_Id,Pwd,Age,Speciality},"htc_txt");
			}
			catch (Exception err)
			{
			}
			
		}

		private void Init_Data()
		{
			try
			{
				// Any id selects the edit or view paths below; without one the form is prepared
				// for a new record.
				if(Request["id"] != null)
				{
					string[] selValues=new string[]{"",""};
					// int.Parse makes a non-numeric id throw here, and the catch below turns that
					// into an alert; Sex and Limit_Id come back through selValues, in that order.
					conn.Detail(new string[]{"Name","User_Id","Pwd","Age","Speciality","Introduction"},new Control[]{Name,User_Id,Pwd,Age,Speciality}, new string[]{"Sex","Limit_Id"},ref selValues,"Select * from Person where Person_id="+int.Parse(Request["id"].ToString()));
					// selValues[1] holds the stored Limit_Id, which is preselected in a list that
					// contains only Limit_id 3.
					conn.SelCtrl(selValues[1],"Limit_Id","Name","Select * from Limit where Limit_id=3",Limit_Id);
					ClassDrop.SelectedValue=conn.GetClassId(Request["id"].ToString());
					// In view mode this academy value is replaced by the stored introduction a few
					// lines below.
					txtIntroduction.Text=Request["academy"];
					// The list page sends "Year" when editing and "year1" when only viewing, so
					// this test picks the mode.
					if(Request["Year"]!=null)
					{
						// The loop stops at the first matching year, so at most one item is marked
						// selected.
						foreach(ListItem li in YearDrop.Items)
						{
							if(li.Value==Request["Year"].ToString())
							{
								li.Selected=true;
								break;
							}
						}
						Sex.SelectedValue=conn.GetStuSexBySid(Request["id"]);
					}
					else
					{
						// View mode: saving and returning are hidden and only the close button is
						// shown.
						btn_Return.Visible=false;
						btn_Save.Visible=false;
						ButClose.Visible=true;
						foreach(ListItem li in YearDrop.Items)
						{
							// If "year1" is missing, ToString throws on null and the catch reports
							// a load failure.
							if(li.Value==Request["year1"].ToString())
							{
								li.Selected=true;
								break;
							}
						}
						Sex.SelectedValue=conn.GetStuSexBySid(Request["id"]);
						// The stored introduction replaces whatever academy value was set above.
						txtIntroduction.Text=conn.GetStuIntroductionBySid(Request["id"]);
					}
				}
				else
				{
					conn.BindCtrl("Limit_Id","Name","Select * from Limit where Limit_id=3",Limit_Id);
					Speciality.Text=Request["Spec"];
					// Assigning a value that is not among the dropdown items throws, which the
					// catch turns into a load-failure alert.
					YearDrop.SelectedValue=Request["Year"];
					ClassDrop.SelectedValue=Request["class"];
					txtIntroduction.Text=Request["academy"];
				}
			}
			catch (Exception err)
			{
				conn.Alert("数据加载失败:"+err.Message,Page);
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
			this.Limit_Id.SelectedIndexChanged += new System.EventHandler(this.Limit_Id_SelectedIndexChanged);
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
			this.ButClose.Click += new System.EventHandler(this.ButClose_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void imgbtn_Return_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
		}

		private void btn_Save_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The presence of "id" in the query string decides insert versus update, matching
				// the choice made in Init_Data.
				if(Request["id"] == null)
				{	
					//添加数据
					if(conn.GetRsCount("Person where User_Id='"+User_Id.Text.Replace("'","''")+"'")>0)//该学生已存在
					{
						conn.Alert("User_Id","该学生已存在!",Page);
						return;
					}
					//学生限制
					if(!conn.PaperInto(1))
					{
						conn.Alert("本系统为试用版,注册学生人数有所限制!如果你对我们的系统满意请与我们联系 QQ:1234567 电话:86-00-55500001,55500002,55500003-1000",Page);
						return;
					}
					// The parameters follow the column order of the INSERT below, taking each
					// value straight from the form controls.
					SqlParameter[] parms = new SqlParameter[]{conn.MakeParam("@name",Name.Text),
																 conn.MakeParam("@User_Id",User_Id.Text),
																 conn.MakeParam("@Pwd",Pwd.Text),
																 conn.MakeParam("@Sex",Sex.SelectedItem.Value),
																 conn.MakeParam("@Age",Age.Text),
																 conn.MakeParam("@Speciality",Speciality.Text),
																 conn.MakeParam("@Limit_Id",Limit_Id.SelectedItem.Value),
																 conn.MakeParam("@year",YearDrop.SelectedValue),
																 conn.MakeParam("@class",ClassDrop.SelectedValue),
																 conn.MakeParam("@Introduction",txtIntroduction.Text)
																 };
					string strSql="Insert into Person"+ 
				                         "(name,User_Id,Pwd,Sex,Age,Speciality,Limit_Id,year,class,Introduction) "+ 
										 "values(@name,@User_Id,@Pwd,@Sex,@Age,@Speciality,@Limit_Id,@year,@class,@Introduction)";
					conn.RunProc(strSql,parms);
					conn.Alert("注册成功",Page);
				}
				else
				{
					//更新数据
					string strSql="Update Person set"+
							     " name=@name,User_Id=@User_Id,Pwd=@Pwd,Sex=@Sex,Age=@Age,Speciality=@Speciality,Limit_Id=@Limit_Id,year=@year,class=@class,Introduction=@Introduction where Person_id=@id";
					// The record key comes from the query string, not from the form, so the row
					// being updated is the one the page was opened for.
					SqlParameter[] parms = new SqlParameter[]{conn.MakeParam("@Id",Request["Id"].ToString()),
								   	 conn.MakeParam("@name",Name.Text),
							 	     conn.MakeParam("@User_Id",User_Id.Text),
								     conn.MakeParam("@Pwd",Pwd.Text),
							         conn.MakeParam("@Sex",Sex.SelectedItem.Value),
								     conn.MakeParam("@Age",Age.Text),
								     conn.MakeParam("@Speciality",Speciality.Text),
								     conn.MakeParam("@Limit_Id",Limit_Id.SelectedItem.Value),
									 conn.MakeParam("@year",YearDrop.SelectedValue),
									 conn.MakeParam("@class",ClassDrop.SelectedValue),
									 conn.MakeParam("@Introduction",txtIntroduction.Text)};
					conn.RunProc(strSql,parms);
					//更新学生后，返回时应回到最后一次查询时的页面
					Response.Redirect("Admin_Person.aspx?Year="+HttpUtility.UrlEncode(YearDrop.SelectedValue)+"&Class="+HttpUtility.UrlEncode(ClassDrop.SelectedValue)+"&Spec="+HttpUtility.UrlEncode(Speciality.Text)+"&Introduction="+HttpUtility.UrlEncode(txtIntroduction.Text));
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				// Response.Redirect ends the request by raising ThreadAbortException; rethrowing
				// it here keeps the general catch from reporting a successful redirect as a save
				// failure.
				throw;
			}
			catch (Exception err)
			{
				conn.Alert("保存失败:"+err.Message,Page);
			}
		}

		/// <summary>
		/// Returns to the list page with the current year, class, speciality and introduction
		/// values, in the same way as a successful update.
		/// </summary>
		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			//返回后定位到相应属性下的查询页面，而不是对全部学员的查询页面
			Response.Redirect("Admin_Person.aspx?Year="+HttpUtility.UrlEncode(YearDrop.SelectedValue)+"&Class="+HttpUtility.UrlEncode(ClassDrop.SelectedValue)+"&Spec="+HttpUtility.UrlEncode(Speciality.Text)+"&Introduction="+HttpUtility.UrlEncode(txtIntroduction.Text));
		}

		private void Limit_Id_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void ButClose_Click(object sender, System.EventArgs e)
		{
			
			// The startup script runs when the returned page loads and closes the browser window
			// opened for view mode.
			Page.RegisterStartupScript("","<script>window.close();</script>");
		}

	}
}
