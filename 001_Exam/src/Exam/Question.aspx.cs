/*
 * Shows an exam chosen by the ID in the request, scores the answers the user submits and records
 * the score. On first load it fills four grids, one per question category, and then renumbers
 * their rows into one running sequence. On submit it reads each row's answer controls against the
 * answer labels in the same row. If any question in the first two grids has no answer, it lists
 * those question numbers. Otherwise it shows the score, keeps it in session and inserts it into a
 * mark table named from the exam ID. A single connection field is opened and closed around each
 * database use.
 */
namespace Exam
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Text.RegularExpressions;

	public class Question : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.DataGrid DataGrid2;
		protected System.Web.UI.WebControls.DataGrid DataGrid3;
		protected System.Web.UI.WebControls.DataGrid DataGrid4;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Label Label1;
		SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The ID is kept in session because the submit handler needs it on postback to
				// name the mark table.
				Session["ID"] = Request["ID"];
				if(Session["ID"]!=null)
				{
					try
					{
						// The category string is used twice: as the value matched against the 类型
						// column, and as the name of the table that holds that category's question
						// rows.
						DataGrid1.DataSource=FillTitle(Session["ID"].ToString(),"选择题");
						DataGrid1.DataBind();
						DataGrid2.DataSource=FillTitle(Session["ID"].ToString(),"多选题");
						DataGrid2.DataBind();
						DataGrid3.DataSource=FillTitle(Session["ID"].ToString(),"填空题");
						DataGrid3.DataBind();
						DataGrid4.DataSource=FillTitle(Session["ID"].ToString(),"判断题");
						DataGrid4.DataBind();
						// This must run after all four DataBind calls, because it reads the item
						// counts of the grids before each one.
						ReSort();
					}
					catch
					{
						// Any failure while loading or renumbering ends up here, such as a missing
						// table or a label that is not a number.
						Response.Write("试卷已经损坏！");
					}
				}
				else
					Response.Write("试卷ID不正确！");
				
			}
		}
		
		
		
		/// <summary>
		/// Turns each grid's own row numbers into one continuous sequence by adding 1 plus the row
		/// counts of the grids before it. For example, with 10 rows in the first grid and 5 in the
		/// second, a third-grid label holding 0 becomes 16.
		/// </summary>
		void ReSort()
		{
			for(int i=0; i<DataGrid1.Items.Count; i++)
			{
				string str1=((System.Web.UI.WebControls.Label)(DataGrid1.Items[i].FindControl("Label2"))).Text;
				int num1=Convert.ToInt32(str1)+1;
				((System.Web.UI.WebControls.Label)(DataGrid1.Items[i].FindControl("Label2"))).Text=num1.ToString();
			}
			for(int i=0; i<DataGrid2.Items.Count; i++)
			{
				string str1=((System.Web.UI.WebControls.Label)(DataGrid2.Items[i].FindControl("Label9"))).Text;
				int num1=Convert.ToInt32(str1)+1+DataGrid1.Items.Count;
				((System.Web.UI.WebControls.Label)(DataGrid2.Items[i].FindControl("Label9"))).Text=num1.ToString();
			}

			for(int i=0; i<DataGrid3.Items.Count; i++)
			{
				string str1=((System.Web.UI.WebControls.Label)(DataGrid3.Items[i].FindControl("Label16"))).Text;
				int num1=Convert.ToInt32(str1)+1+DataGrid1.Items.Count+DataGrid2.Items.Count;
				((System.Web.UI.WebControls.Label)(DataGrid3.Items[i].FindControl("Label16"))).Text=num1.ToString();
			}

			for(int i=0; i<DataGrid4.Items.Count; i++)
			{
				string str1=((System.Web.UI.WebControls.Label)(DataGrid4.Items[i].FindControl("Label19"))).Text;
				int num1=Convert.ToInt32(str1)+1+DataGrid1.Items.Count+DataGrid2.Items.Count+DataGrid3.Items.Count;
				((System.Web.UI.WebControls.Label)(DataGrid4.Items[i].FindControl("Label19"))).Text=num1.ToString();
			}
		}

		/// <summary>
		/// Keeps only word characters (letters, digits, underscore), so "3; x" becomes "3x". A null
		/// ID gives an empty suffix, which leaves the bare prefix as the table name.
		/// </summary>
		private static string TableSuffix(object id)
		{
			if(id==null)
				return "";
			return Regex.Replace(id.ToString(),@"[^\w]","");
		}

		/// <summary>
		/// Fetches the matching ids from the per-exam title table, then reads each id's full row
		/// from the category table. The category table is read first only to get its column layout.
		/// The result keeps the order of the title query.
		/// </summary>
		private DataSet FillTitle(string ID,string Cls)
		{
			myConnection.Open();
			try
			{
			string path="select * from Title"+TableSuffix(ID)+" where 类型=@Cls";
			string path1="select * from "+Cls;
			DataSet myDataSetTemp=new DataSet();
			SqlDataAdapter myDataAdapter1=new SqlDataAdapter(path1,myConnection);
			myDataAdapter1.Fill(myDataSetTemp,Cls);
			// Clone copies the columns but not the rows, giving an empty table shaped like the
			// category table.
			DataSet myNewSet=myDataSetTemp.Clone();
			SqlDataAdapter myDataAdapter=new SqlDataAdapter(path,myConnection);
			myDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Cls",Cls));
			DataSet myDataSet=new DataSet();
			myDataAdapter.Fill(myDataSet,Cls);
			SqlCommand SqlCommand1=new SqlCommand();
			for(int i=0;i<myDataSet.Tables[Cls].Rows.Count;i++)
			{
				DataRow row=myNewSet.Tables[Cls].NewRow();
				string path2="select * from "+Cls+" where id=@id";
				SqlCommand1=new SqlCommand(path2,myConnection);
				SqlCommand1.Parameters.Add(new SqlParameter("@id",myDataSet.Tables[Cls].Rows[i]["id"]));
				SqlDataReader myDataReader=SqlCommand1.ExecuteReader();
				myDataReader.Read();
				for(int j=0;j<myDataReader.FieldCount;j++)
					row[j]=myDataReader.GetValue(j);
				myNewSet.Tables[Cls].Rows.Add(row);
				// The reader must be closed before the next ExecuteReader on the same connection.
				myDataReader.Close();
			}
			return myNewSet;
			}
			finally
			{
				myConnection.Close();
			}
		}




		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Stu.aspx");
		}

		/// <summary>
		/// Single-choice questions score 2 each; multiple-choice questions score 4 for an exact
		/// match, otherwise one point per correct option picked. Fill-in questions score 3 and
		/// true/false questions score 1. Only unanswered questions in the first two grids block
		/// saving.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			string Ch;
			int num1=0,Sign=1;
			string ex="";
			int mark=0;
			for(int i=0;i<DataGrid1.Items.Count;i++)
			{
				Ch="";
				// Each later checked radio button overwrites Ch, so the last checked option
				// counts.
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton1")).Checked==true)
					Ch="A";
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton2")).Checked==true)
					Ch="B";
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton3")).Checked==true)
					Ch="C";
				if(((RadioButton)DataGrid1.Items[i].FindControl("RadioButton4")).Checked==true)
					Ch="D";
				if(Ch=="")
				{
					Sign=0;
					ex=ex+(i+1).ToString()+",";
				}
				else
					if(Ch==((Label)DataGrid1.Items[i].FindControl("Label4")).Text)
					num1++;
			}
			mark+=2*num1;
			for(int i=0;i<DataGrid2.Items.Count;i++)
			{
				Ch="";
				int num3=0;
				if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox1")).Checked==true||((CheckBox)DataGrid2.Items[i].FindControl("CheckBox2")).Checked==true
					||((CheckBox)DataGrid2.Items[i].FindControl("CheckBox3")).Checked==true||((CheckBox)DataGrid2.Items[i].FindControl("CheckBox4")).Checked==true)
				{
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox1")).Checked==true)
					{
						Ch=Ch+"A";
						if(((Label)DataGrid2.Items[i].FindControl("Label11")).Text.IndexOf("A")>=0)
							num3++;
						else
						{
							// Picking any option that is not in the answer skips the rest of this
							// question, so it scores 0. It is not listed as unanswered.
							continue;
						}
					}
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox2")).Checked==true)
					{
						Ch=Ch+"B";
						if(((Label)DataGrid2.Items[i].FindControl("Label11")).Text.IndexOf("B")>=0)
							num3++;
						else
						{
							continue;
						}
					}
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox3")).Checked==true)
					{
						Ch=Ch+"C";
						if(((Label)DataGrid2.Items[i].FindControl("Label11")).Text.IndexOf("C")>=0)
							num3++;
						else
						{
							continue;
						}
					}
					if(((CheckBox)DataGrid2.Items[i].FindControl("CheckBox4")).Checked==true)
					{
						Ch=Ch+"D";
						if(((Label)DataGrid2.Items[i].FindControl("Label11")).Text.IndexOf("D")>=0)
							num3++;
						else
						{
							continue;
						}
					}

					// Ch is built in A–D order, so an exact match needs the answer label in that
					// order. For example, with answer "ABD", picking A and B gives "AB", and num3
					// adds 2 points.
					if(Ch==((Label)DataGrid2.Items[i].FindControl("Label11")).Text)
						mark+=4;
					else
						mark+=num3;
				}
				else
				{
					ex=ex+(i+1+DataGrid1.Items.Count).ToString()+",";
					Sign=0;
				}
			}
			for(int i=0;i<DataGrid3.Items.Count;i++)
			{
				// This is an exact string comparison against either accepted answer, so case and
				// spacing must match.
				if(((TextBox)DataGrid3.Items[i].FindControl("TextBox1")).Text==((Label)DataGrid3.Items[i].FindControl("Label5")).Text ||
					((TextBox)DataGrid3.Items[i].FindControl("TextBox1")).Text==((Label)DataGrid3.Items[i].FindControl("Label6")).Text)
					mark+=3;	
			}
			for(int i=0;i<DataGrid4.Items.Count;i++)
			{
				int m=0;
				int n=Convert.ToInt32(((Label)DataGrid4.Items[i].FindControl("Label21")).Text);
				// A checked box counts as 1 and an unchecked box as 0, compared against the
				// numeric answer label.
				if(((CheckBox)DataGrid4.Items[i].FindControl("CheckBox5")).Checked==true)
					m=1;
				if(m==n)
					mark+=1;
			}
			if(Sign==1)
			{
				// The redirect script runs in the browser after the response is sent, so the
				// insert below still executes.
				Response.Write("<script language='javascript'>alert('当前得分为"+mark.ToString()+"');window.location.href='Stu.aspx';</script>");
				Session["分数"]=mark.ToString();
				string path2="insert into Mark"+TableSuffix(Session["ID"])+" values(@Nm,@Mark)";
				SqlCommand myCommand1=new SqlCommand(path2,myConnection);
				// If the "Nm" cookie is absent, reading Value throws before the insert.
				myCommand1.Parameters.Add(new SqlParameter("@Nm",Request.Cookies["Nm"].Value.ToString()));
				myCommand1.Parameters.Add(new SqlParameter("@Mark",mark.ToString()));
				myConnection.Open();
				try
				{
					myCommand1.ExecuteNonQuery();
				}
				finally
				{
					myConnection.Close();
				}
			}
			else
				Response.Write("<script language='javascript'>alert('以下题目未选择"+ex+"')</script>");
		}
	}
}
