/*
 * Builds an exam paper for the teacher in session. The first load fills the count and difficulty
 * pickers. Each of the four type buttons draws random questions of one type into its grid through
 * CreatMark.CreatTitle. The save button then records the paper and the question IDs shown in the
 * four grids. Saving reads only what the grids hold, so the draws must come first. Saving writes a
 * 考卷表 row and creates two per-paper tables named from a timestamp, then fills one of them through
 * InsRecord on the page's shared connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace Exam
{
	/// <summary>
	/// AddQ 的摘要说明。
	/// </summary>
	public class AddQ : System.Web.UI.Page
	{
		/// <summary>
		/// Each question type has a count list, a difficulty list and a grid: 选择题 uses
		/// DropDownList1/2 and DataGrid1, 多选题 uses 3/4 and DataGrid2, 填空题 uses 5/6 and DataGrid3,
		/// and 判断题 uses 7/8 and DataGrid4. DropDownList9 holds the course, and TextBox1 and
		/// TextBox3 hold the paper name and note.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;		
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.DropDownList DropDownList3;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.DropDownList DropDownList4;
		protected System.Web.UI.WebControls.DropDownList DropDownList5;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.DropDownList DropDownList6;
		protected System.Web.UI.WebControls.DropDownList DropDownList7;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList DropDownList8;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.WebControls.Button Button4;
		protected System.Web.UI.WebControls.DropDownList DropDownList9;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.DataGrid DataGrid2;
		protected System.Web.UI.WebControls.DataGrid DataGrid3;
		protected System.Web.UI.WebControls.DataGrid DataGrid4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Button Button5;
		protected System.Web.UI.WebControls.Label Label29;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Button Button6;

		/// <summary>
		/// One connection per page object, opened only in Button5_Click and used by InsRecord while
		/// it is open.
		/// </summary>
		SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
		protected DataSet TmpSet = new DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				try
				{
					ListItem li = new ListItem();
					// A missing 导师名 session entry makes ToString throw, and the catch turns that
					// into a redirect to Tech.aspx. An empty name skips the course and count
					// lists, but the difficulty lists below are still filled.
					if (Session["导师名"].ToString() != "")
					{
						Label11.Text = Session["导师名"].ToString() + "的组卷界面：";
						li.Value = Session["课程一"].ToString();
						li.Text = Session["课程一"].ToString();
						DropDownList9.Items.Add(li);
						for (int i=5;i<11;i++)
						{
							// For i=5 this gives the text 5道 with the value 5, which later becomes
							// CreatTitle's Num; the counts run from 5 to 10.
							li=new ListItem(i.ToString()+"道",i.ToString());
							DropDownList1.Items.Add(li);
							DropDownList3.Items.Add(li);
							DropDownList5.Items.Add(li);
							DropDownList7.Items.Add(li);
						}
					}
					// The values 1, 2 and 3 are parsed to int and passed as the 难度 filter in
					// CreatTitle.
					li = new ListItem("初级","1");
					DropDownList2.Items.Add(li);
					DropDownList4.Items.Add(li);
					DropDownList6.Items.Add(li);
					DropDownList8.Items.Add(li);
					li = new ListItem("中级","2");
					DropDownList2.Items.Add(li);
					DropDownList4.Items.Add(li);
					DropDownList6.Items.Add(li);
					DropDownList8.Items.Add(li);
					li = new ListItem("高级","3");
					DropDownList2.Items.Add(li);
					DropDownList4.Items.Add(li);
					DropDownList6.Items.Add(li);
					DropDownList8.Items.Add(li);
				}
				catch
				{
					
					Response.Redirect("Tech.aspx");
					Response.Write("<script language='javascript'>alert('不是合法的试卷参数!')</script>");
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
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.Button4.Click += new System.EventHandler(this.Button4_Click);
			this.Button5.Click += new System.EventHandler(this.Button5_Click);
			this.Button6.Click += new System.EventHandler(this.Button6_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void BindTitle()
		{
			CreatMark cm=new CreatMark();	
			DataSet ds = new DataSet();
			this.DataGrid1.DataSource=cm.CreatTitle("选择题",DropDownList9.SelectedValue,Convert.ToInt32(DropDownList2.SelectedValue),Convert.ToInt32(DropDownList1.SelectedValue),ds);
			this.DataGrid1.DataBind();
		}	

		private void Button1_Click(object sender, System.EventArgs e)
		{
			CreatMark cm=new CreatMark();	
			DataSet ds = new DataSet();
			try
			{
				// Passes the course, the difficulty and the count; CreatTitle replaces the empty
				// DataSet argument with its own result.
				this.DataGrid1.DataSource=cm.CreatTitle("选择题",DropDownList9.SelectedValue,Convert.ToInt32(DropDownList2.SelectedValue),Convert.ToInt32(DropDownList1.SelectedValue),ds);
				this.DataGrid1.DataBind();
			}
			catch
			{
				// Reached when the bank holds fewer matching rows than requested or the query
				// fails; DataGrid1 is not rebound.
				Response.Write("<script language='javascript'>alert('没有合适的题目！')</script>");
			}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			CreatMark cm=new CreatMark();	
			DataSet ds = new DataSet();
			try
			{
				this.DataGrid2.DataSource=cm.CreatTitle("多选题",DropDownList9.SelectedValue,Convert.ToInt32(DropDownList4.SelectedValue),Convert.ToInt32(DropDownList3.SelectedValue),ds);
				this.DataGrid2.DataBind();
			}
			catch
			{
				Response.Write("<script language='javascript'>alert('没有合适的题目！')</script>");
			}
		}

		private void Button3_Click(object sender, System.EventArgs e)
		{
			CreatMark cm=new CreatMark();	
			DataSet ds = new DataSet();
			try
			{
				this.DataGrid3.DataSource=cm.CreatTitle("填空题",DropDownList9.SelectedValue,Convert.ToInt32(DropDownList6.SelectedValue),Convert.ToInt32(DropDownList5.SelectedValue),ds);
				this.DataGrid3.DataBind();
			}
			catch
			{
				Response.Write("<script language='javascript'>alert('没有合适的题目！')</script>");
			}
		}

		private void Button4_Click(object sender, System.EventArgs e)
		{
			CreatMark cm=new CreatMark();	
			DataSet ds = new DataSet();
			try
			{
				this.DataGrid4.DataSource=cm.CreatTitle("判断题",DropDownList9.SelectedValue,Convert.ToInt32(DropDownList8.SelectedValue),Convert.ToInt32(DropDownList7.SelectedValue),ds);
				this.DataGrid4.DataBind();
			}
			catch
			{
				Response.Write("<script language='javascript'>alert('没有合适的题目！')</script>");
			}
			
		}
		
		/// <summary>
		/// Adds one row to the per-paper table Title+Tn by column order (类型, id), turning null into
		/// an empty string. It needs myConnection already open, which holds only inside
		/// Button5_Click.
		/// </summary>
		private void InsRecord (String Tn , String Title , String Id)
		{
			string SqlS;
			SqlCommand MyComm;
			SqlS = "insert into Title" + Tn + " VALUES (@Title,@Id)";
			MyComm = new SqlCommand(SqlS , myConnection);
			MyComm.Parameters.Add(new SqlParameter("@Title", Title == null ? "" : Title));
			MyComm.Parameters.Add(new SqlParameter("@Id", Id == null ? "" : Id));
			MyComm.ExecuteNonQuery();
		}

		private void Button5_Click(object sender, System.EventArgs e)
		{
			// An empty paper name only shows an alert, and nothing is written.
			if (TextBox1.Text != "")
			{
				DateTime dtNow = System.DateTime.Now;
				String Tn;
				string SqlS;
				SqlCommand MyComm;
				// The year digits, the three-digit day of year, then HHmmss. On day 7 at 14:05:09
				// this gives the year followed by 007140509. The value is unique only to the
				// second.
				Tn=dtNow.Year.ToString()+dtNow.DayOfYear.ToString("000")+dtNow.ToString("HHmmss");

				//创建试卷表记录
				myConnection.Open();
				try
				{
				// Tn is the paper ID and the time goes in as text. The four group columns get Tn
				// plus Sl, Ms, Ip and Tf. The user-entered values go in as parameters.
				SqlS = "INSERT INTO 考卷表 (试卷ID,试卷名,课程,说明,组卷人,组卷日期,选择题组,多选题组,填空题组,判断题组) VALUES ('" + Tn + "',@Name,@Course,@Note,@Teacher,'" + dtNow + "','" + Tn + "Sl','" + Tn + "Ms','" + Tn + "Ip','" + Tn + "Tf')";
				MyComm = new SqlCommand(SqlS , myConnection);
				MyComm.Parameters.Add(new SqlParameter("@Name", TextBox1.Text));
				MyComm.Parameters.Add(new SqlParameter("@Course", DropDownList9.SelectedValue));
				MyComm.Parameters.Add(new SqlParameter("@Note", TextBox3.Text));
				MyComm.Parameters.Add(new SqlParameter("@Teacher", Convert.ToString(Session["导师名"])));
				MyComm.ExecuteNonQuery();

				//创建题目组记录表
				SqlS = "create table Title" + Tn + " (类型 nvarchar(20),id nvarchar(20))";
				// Title+Tn must exist before the loops below write to it, and a Tn reused within
				// the same second makes this create fail.
				MyComm = new SqlCommand(SqlS , myConnection);
				MyComm.ExecuteNonQuery();

				//创建成绩组记录表
				SqlS = "create table Mark" + Tn + " (Nm nvarchar(20),Mark int)";
				MyComm = new SqlCommand(SqlS , myConnection);
				MyComm.ExecuteNonQuery();
			
				//创建选择题的记录
				for (int j = 0 ; j < this.DataGrid1.Items.Count ; j++)
				{
					// Reads each row's question ID from Label18 in DataGrid1's items, as last
					// bound by Button1_Click; an empty grid adds no rows.
					InsRecord(Tn , "选择题" , ((Label)this.DataGrid1.Items[j].FindControl("Label18")).Text);
				}
				
				//创建多选题的记录
				for (int j = 0 ; j < this.DataGrid2.Items.Count ; j++)
				{
					InsRecord(Tn , "多选题" , ((Label)this.DataGrid2.Items[j].FindControl("Label20")).Text);
				}
				
				//创建填空题的记录
				for (int j = 0 ; j < this.DataGrid3.Items.Count ; j++)
				{
					InsRecord(Tn , "填空题" , ((Label)this.DataGrid3.Items[j].FindControl("Label27")).Text);
				}
				
				//创建判断题的记录
				for (int j = 0 ; j < this.DataGrid4.Items.Count ; j++)
				{
					InsRecord(Tn , "判断题" , ((Label)this.DataGrid4.Items[j].FindControl("Label34")).Text);
				}
				
				}
				finally
				{
					// The steps share no transaction, so a failure leaves the earlier rows and
					// tables in place. The connection is still closed here, and the exception
					// passes on.
					myConnection.Close();
				}
				Response.Redirect("Tech.aspx");
			}			
			else
				Response.Write("<script language='javascript'>alert('请输入试卷名！')</script>");
		}

		private void Button6_Click(object sender, System.EventArgs e)
		{
			// Leaves without saving, so the drawn questions in the grids are dropped.
			Response.Redirect("Tech.aspx");
		}
	}
}
