/*
 * Builds a practice test from query-string settings for a logged-in 考生 and grades it. The first
 * request checks the login and fills up to four grids through CreatMark, using the shared
 * SelectSet: single choice, multiple choice, fill-in and true/false. ReSort then numbers all rows
 * in one sequence. Button1_Click scores each row's answer controls against its key labels, then
 * either reports and stores the score or lists unanswered questions.
 */
using System;
namespace Exam
{
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;



	/// <summary>
	/// SelfTest 的摘要说明。
	/// </summary>
	public class SelfTest : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.DataGrid DataGrid2;
		protected System.Web.UI.WebControls.DataGrid DataGrid3;
		protected System.Web.UI.WebControls.DataGrid DataGrid4;
		protected System.Web.UI.WebControls.Button Button2;

	protected   System.Data.DataSet SelectSet=new DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs only on first load. A missing Nm cookie or Pwd session value throws inside the
			// try and, like a failed LogCK, leads to Login.aspx.
			if(!IsPostBack)
			{
				UserCK check;
				try
				{
					check=new UserCK("考生",Request.Cookies["Nm"].Value.ToString(),Session["Pwd"].ToString());
					if ( check.LogCK()==false)Response. Redirect("Login.aspx");
						
			   	}
				catch
				{Response. Redirect("Login.aspx");
			}
			 // cl picks the mode: null shows an error, "全部" draws by zy through CreatTitle2, and
			 // any other value is passed to CreatTitle.
			 string cl=Request["cl"];
				string zy=Request["zy"];
				
              // Convert.ToInt32 turns a missing value into 0, which skips that section;
              // non-numeric text throws here, outside any try.
              int lv=Convert.ToInt32(Request["lv"]);
				int sl=Convert.ToInt32(Request["sl"]);
				int ms=Convert.ToInt32(Request["ms"]);
				int tf=Convert.ToInt32(Request["tf"]);
				int ip=Convert.ToInt32(Request["ip"]);
			
				if(cl!=null)
					if(cl=="全部")
					{
						try
				{CreatMark creat=new CreatMark();		
				// Only counts from 1 to 10 are drawn; any other value leaves that grid empty.
				if(sl>0&&sl<=10)
				{ 
					DataGrid1.DataSource=creat.CreatTitle2("选择题",zy,lv,sl,SelectSet);
					DataGrid1.DataBind();
				}
				if(ms>0&&ms<=10)
				{
					DataGrid2.DataSource=creat.CreatTitle2("多选题",zy,lv,ms,SelectSet);
					DataGrid2.DataBind();
				}
				if(ip>0&&ip<=10)
				{
					DataGrid3.DataSource=creat.CreatTitle2("填空题",zy,lv,ip,SelectSet);
					DataGrid3.DataBind();
				}
				if(tf>0&&tf<=10)
				{
					DataGrid4.DataSource=creat.CreatTitle2("判断题",zy,lv,tf,SelectSet);
					DataGrid4.DataBind();
				}
				// Runs after all grids are bound, because each grid's offset uses the row counts
				// of the grids before it.
				ReSort();
				}
						catch{Label5.Text="无法生成匹配的考卷,请联系管理员丰富题库。";
							   Button1.Visible=false;}
			}
				else
				{
					try
				{CreatMark creat=new CreatMark();		
				if(sl>0&&sl<=10)
				{ 
					DataGrid1.DataSource=creat.CreatTitle("选择题",cl,lv,sl,SelectSet);
					DataGrid1.DataBind();
				
				}
				if(ms>0&&ms<=10)
				{
					DataGrid2.DataSource=creat.CreatTitle("多选题",cl,lv,ms,SelectSet);
					DataGrid2.DataBind();
					
				}
				if(ip>0&&ip<=10)
				{
					DataGrid3.DataSource=creat.CreatTitle("填空题",cl,lv,ip,SelectSet);
					DataGrid3.DataBind();
			
				}
				if(tf>0&&tf<=10)
				{
					DataGrid4.DataSource=creat.CreatTitle("判断题",cl,lv,tf,SelectSet);
					DataGrid4.DataBind();
				}
				ReSort();	
				}
						catch{Label5.Text="无法生成合适的考卷,请联系管理员丰富题库!";
							   Button1.Visible=false;}
					}
				else
				{
					Label5.Text="需要提供合法的生成参数";
					Button1.Visible=false;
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
			this.DataGrid1.ItemCreated += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemCreated);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Converts each row's number label into a global number: the label value plus one plus the
		/// row counts of all earlier grids. With 3 single-choice rows, a multiple-choice label
		/// holding 0 becomes 0+1+3 = 4. A non-integer label throws into the caller's catch.
		/// </summary>
		private void ReSort()
		{
			for(int i=0;i<DataGrid1.Items.Count;i++)
			{
				string h=((Label)DataGrid1.Items[i].FindControl("Label3")).Text;
				int hh=Convert.ToInt32(h)+1;
				((Label)DataGrid1.Items[i].FindControl("Label3")).Text=hh.ToString();
			}
		
			for(int i=0;i<DataGrid2.Items.Count;i++)
			{
				string h=((Label)DataGrid2.Items[i].FindControl("Label6")).Text;
				int hh=Convert.ToInt32(h)+1+DataGrid1.Items.Count;
				((Label)DataGrid2.Items[i].FindControl("Label6")).Text=hh.ToString();
			}
			for(int i=0;i<DataGrid3.Items.Count;i++)
			{
				string h=((Label)DataGrid3.Items[i].FindControl("Label9")).Text;
				int hh=Convert.ToInt32(h)+1+DataGrid1.Items.Count+DataGrid2.Items.Count;
				((Label)DataGrid3.Items[i].FindControl("Label9")).Text=hh.ToString();
			}
			for(int i=0;i<DataGrid4.Items.Count;i++)
			{
				string h=((Label)DataGrid4.Items[i].FindControl("Label14")).Text;
				int hh=Convert.ToInt32(h)+1+DataGrid1.Items.Count+DataGrid2.Items.Count+DataGrid3.Items.Count;
				((Label)DataGrid4.Items[i].FindControl("Label14")).Text=hh.ToString();
			}
		}
		/// <summary>
		/// Points are 2 per correct single choice, up to 4 per multiple choice, 3 per fill-in and 1
		/// per true/false. Only unanswered single- and multiple-choice questions hold back the
		/// result.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			string aa="";
			int bb=0;
			int flag=1;
			string flagNum="";
			int countScore=0;
			int All=2*DataGrid1.Items.Count+4*DataGrid2.Items.Count+3*DataGrid3.Items.Count+DataGrid1.Items.Count;
			for(int i=0;i<DataGrid1.Items.Count;i++)
			{
				aa="";
				// Options are checked from A to D, so if several radios are checked the last one
				// wins.
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton1")).Checked)aa="A";
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton2")).Checked)aa="B";
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton3")).Checked)aa="C";
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton4")).Checked)	aa="D";


				if(aa=="")
				{flag=0;
				flagNum=flagNum+(i+1).ToString()+",";
				}
				else if(aa==((Label)DataGrid1.Items[i].FindControl("Label2")).Text)bb++;
			}
			countScore=countScore+(2*bb);
			for(int i=0;i<DataGrid2.Items.Count;i++)
			{
				aa="";
				int countReal=0;
				// Each checked option must appear in the key in Label8, and the first one that is
				// missing skips to the next question with no points. With key "ABD": A and B give
				// aa "AB" and countReal 2, so 2 points; A, B and D give 4; A and C give 0.
				if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox1")).Checked||((CheckBox)DataGrid2.Items[i].FindControl("CheckBox2")).Checked||((CheckBox)DataGrid2.Items[i].FindControl("CheckBox3")).Checked||((CheckBox)DataGrid2.Items[i].FindControl("CheckBox4")).Checked)
				{
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox1")).Checked)
					{aa+="A";
						if(((Label)DataGrid2.Items[i].FindControl("Label8")).Text.IndexOf("A")>=0)countReal++;
						else 
						{
							countScore=countScore;
							continue;
						}
												}
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox2")).Checked)
					{aa+="B";
						if(((Label)DataGrid2.Items[i].FindControl("Label8")).Text.IndexOf("B")>=0)countReal++;
						else
						{countScore=countScore;
							continue;}
					}
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox3")).Checked)
					{aa+="C";
						if(((Label)DataGrid2.Items[i].FindControl("Label8")).Text.IndexOf("C")>=0)countReal++;
						else
						{countScore=countScore;
							continue;}
					}
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox4")).Checked)
					{aa+="D";
						if(((Label)DataGrid2.Items[i].FindControl("Label8")).Text.IndexOf("D")>=0)countReal++;
						else
						{countScore=countScore;
							continue;}
					}
					// aa is always built in A-D order, so full points need the key stored in that
					// order; otherwise only the partial count is added.
					if(aa==((Label)DataGrid2.Items[i].FindControl("Label8")).Text)countScore+=4;
					else countScore+=countReal;
				}
				else
				{
					// These are numbered after all single-choice questions.
					flagNum=flagNum+(i+1+DataGrid1.Items.Count).ToString()+",";
					flag=0;
				}

			}
			// Scores when the text exactly equals either accepted answer, Label12 or Label13; a
			// blank answer is never flagged.
			for(int i=0;i<DataGrid3.Items.Count;i++)
				if(((TextBox)DataGrid3.Items[i].FindControl("TextBox1")).Text==((Label)DataGrid3.Items[i].FindControl("Label12")).Text||((TextBox)DataGrid3.Items[i].FindControl("TextBox1")).Text==((Label)DataGrid3.Items[i].FindControl("Label13")).Text)countScore+=3;
			for(int i=0;i<DataGrid4.Items.Count;i++)	
			{int m=0;
				// Label16 holds an integer that is compared with the box, where checked means 1,
				// so an untouched box answers 0.
				int n=Convert.ToInt32(((Label)DataGrid4.Items[i].FindControl("Label16")).Text);
				if(((CheckBox)DataGrid4.Items[i].FindControl("CheckBox5")).Checked)m=1;
				if(m==n)countScore++;
			}
			// Only a fully answered paper shows the score, goes to Stu.aspx and stores
			// Session["分数"]. Otherwise the alert lists the unanswered numbers, each followed by a
			// comma, and nothing is stored.
			if(flag==1)
			{
				           Response.Write("<script language='javascript'>alert('当前得分为"+countScore.ToString()+"');window.location.href='Stu.aspx';</script>");
							Session["分数"]=countScore.ToString();
			}
			else Response.Write("<script language='javascript'>alert('以下题目未选择"+flagNum+"')</script>");
		
		}

		private void DataGrid1_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			
			Response.Redirect("Stu.aspx");
		}

	}
}
