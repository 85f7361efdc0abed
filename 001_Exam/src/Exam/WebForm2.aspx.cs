/*
 * Loads every row of TB into DataGrid1, then builds a table with TB's schema holding four rows
 * picked at random from TB's first nine, bound to DataGrid2 and DataGrid3. Page_Load runs this on
 * every request, postbacks included, so the picks change each time and the paging handlers rebind
 * freshly loaded data.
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
	/// WebForm2 的摘要说明。
	/// </summary>
	public class WebForm2 :System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid2;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.DataGrid DataGrid3;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		 System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.AppSettings["conn_Default"]);
		private void Page_Load(object sender, System.EventArgs e)
		{
	string chars="Aeolus";
   // "Aeolus".IndexOf("u") is 4, so a 4 is written ahead of the page.
   Response.Write(chars.IndexOf("u"));
			string sql0="select * from TB";
			System.Data.SqlClient.SqlDataAdapter myCommand;
			System.Data.DataSet myDataSet=new DataSet();
		myCommand=new SqlDataAdapter(sql0,myConnection);
		myConnection.Open();
		try
		{
		myCommand.Fill(myDataSet,"TB");
		}
		finally
		{
		myConnection.Close();
		}

				this.DataGrid1.DataSource=myDataSet;
				DataGrid1.DataBind();
	Random rd=new Random();
			// Next(9) returns 0 to 8, so TB needs at least nine rows or the row lookups throw;
			// picks can repeat.
			int	cell1=rd.Next(9);	
			System.Data.DataSet myDataSet2=new DataSet();
			  // Clone copies the tables and columns without rows, so the new rows match TB's
			  // layout.
			  myDataSet2=myDataSet.Clone();
			string str0=myDataSet.Tables["TB"].Rows[cell1]["1"].ToString();
	// i runs from 1 to 4, adding four rows; only the first two columns are copied and any others
	// stay empty.
	for(int i=1;i<5;i++)
	{
	
		System.Data.DataRow dr=myDataSet2.Tables["TB"].NewRow();
			int cell2=rd.Next(9);
			dr[0]=myDataSet.Tables["TB"].Rows[cell2][0];
			dr[1]=myDataSet.Tables["TB"].Rows[cell2][1];
		
			myDataSet2.Tables["TB"].Rows.Add(dr);
	}
			this.DataGrid2.DataSource=myDataSet2;
			 this.DataGrid2.DataBind();
				this.DataGrid3.DataSource=myDataSet2;
				DataGrid3.DataBind();
				// Writes column 1 of every TB row straight into the response.
				foreach(DataRow drow in myDataSet.Tables["TB"].Rows)
				{
				Response.Write(drow[1]);
				}
			// Shows the Label7 text of DataGrid2's first item.
			this.Label6.Text=((Label)DataGrid2.Items[0].FindControl("Label7")).Text;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.DataGrid1.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid1_PageIndexChanged);
			this.DataGrid1.SelectedIndexChanged += new System.EventHandler(this.DataGrid1_SelectedIndexChanged);
			this.DataGrid2.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid2_PageIndexChanged);
			this.DataGrid2.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid2_DeleteCommand);
			this.DataGrid2.SelectedIndexChanged += new System.EventHandler(this.DataGrid2_SelectedIndexChanged);
			this.DataGrid3.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid3_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void DataGrid2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
		private void DataList1_DeleteCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
		
		}

		private void DataList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void DataGrid2_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
		
		}

		private void DataGrid3_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
		
		}

		private void DataGrid2_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			
			// Sets the new page and rebinds the data that Page_Load already assigned in this
			// request.
			DataGrid2.CurrentPageIndex=e.NewPageIndex;
				DataGrid2.DataBind();
		
		}

		private void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void DataGrid1_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			
			DataGrid1.CurrentPageIndex=e.NewPageIndex;
			DataGrid1.DataBind();
		}


	}
}
