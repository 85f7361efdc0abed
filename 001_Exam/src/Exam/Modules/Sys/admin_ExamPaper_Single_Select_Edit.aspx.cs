/*
 * Edits or creates one choice question. On first load it fills the form from the Question row
 * named by the id query value, or preselects the subject from the Subject_Id query value. It then
 * sizes the visible choice rows and the answer list. GetAnswerCount and JudgeQuestion both rebuild
 * the answer list through BindType_Id, and the stored answer letter kept in Label2 is applied only
 * after that rebuild. Saving inserts a new row and redirects back to admin_ExamPaper.aspx, or
 * updates the existing row and closes the window with a return value of '1'.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


using Exam.Modules.DAL;
namespace Exam.Modules.Sys {
	/// <summary>
	/// admin_ExamPaper_Single_Select_Edit 的摘要说明。
	/// </summary>
	public class admin_ExamPaper_Single_Select_Edit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList Subject_Id;
		protected System.Web.UI.WebControls.TextBox Content;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Button btn_Return;
		protected System.Web.UI.WebControls.TextBox SelA;
		protected System.Web.UI.WebControls.TextBox SelB;
		protected System.Web.UI.WebControls.TextBox SelC;
		protected System.Web.UI.WebControls.DropDownList Type_Id;
		protected System.Web.UI.WebControls.TextBox txtScore;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.DropDownList DropDif;
		protected System.Web.UI.WebControls.TextBox SelD;
		protected System.Web.UI.WebControls.TextBox SelE;
		protected System.Web.UI.WebControls.TextBox SelF;
		protected System.Web.UI.WebControls.TextBox SelG;
		protected System.Web.UI.WebControls.TextBox SelH;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrC;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrD;
        protected System.Web.UI.HtmlControls.HtmlTableRow TrE;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrF;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrG;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrH;
		protected System.Web.UI.WebControls.DropDownList DropSel;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrSel;
		protected System.Web.UI.WebControls.Button ButClose1;
		protected System.Web.UI.WebControls.Label Label2;

		/// <summary>
		/// All setup runs only on the first request; on postbacks the controls keep their state and
		/// only the event handlers run.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// Starts with the four answer letters A–D; Init_Data rebinds the list once it
				// knows the real choice count.
				BindType_Id(4);
				Init_Prop();
				Init_Data();
			}
		}


		private void Init_Prop()
		{
			try
			{
				// The typename query value is HTML-encoded before it becomes label text, so any
				// markup in it is shown as text.
				if( Request["typename"]!=null )
				{
					Label1.Text = Server.HtmlEncode(Request["typename"]);
				}
				// Buttons and the first text boxes get attributes from conn.CtrlAttributes under
				// the keys "htc_btn" and "htc_txt"; any failure is swallowed so the page still
				// loads.
				Control[] ctrls = new Control[]{btn_Save,btn_Return};
				conn.CtrlAttributes(ctrls,"htc_btn");
				ctrls = new Control[]{Content,SelA,SelB,SelC,SelD};
				conn.CtrlAttributes(ctrls,"htc_txt");
			}
			catch(Exception)
			{
			}
		}


		private void Init_Data()
		{
			try
			{
				// An id in the query string means edit mode; without it the form is for a new
				// question.
				if( Request["Id"]!=null )
				{
					Control[] lstControls = new Control[]{Content,SelA,SelB,SelC,SelD,SelE,SelF,SelG,SelH,txtScore};
					string[] lstColumnNames = new string[]{"Content","SelA","SelB","SelC","SelD","SelE","SelF","SelG","SelH","Score"};
					string[] lstConstraintNames = new string[]{"Subject_Id","Answer","ExamTest_Id","difficulty"};
					string[] temps = new string[]{"","","",""};
					conn.Detail(lstColumnNames,lstControls,lstConstraintNames,ref temps,"Select * from Question where Question_id="+Convert.ToInt32(Request["id"].ToString()));
					// temps receives Subject_Id, Answer, ExamTest_Id and difficulty in the order of
					// lstConstraintNames; temps[0] preselects the subject, temps[1] is the
					// stored answer letter and temps[3] preselects the difficulty.
					conn.SelCtrl(temps[0],"Subject_Id","Name","Select Subject_Id,Name from Subject order by Subject_Id desc",Subject_Id);
					// The stored difficulty is selected only when DropDif has a matching item;
					// otherwise the default selection stays.
					if( DropDif.Items.FindByValue(temps[3])!=null )
						DropDif.SelectedValue = temps[3];
					Label2.Text=temps[1];
					// Edit mode is shown in a window that ButClose1 closes, so the redirecting
					// return button is hidden.
					ButClose1.Visible = true;
					btn_Return.Visible=false;
				}
				else
				{
					conn.SelCtrl(Request["Subject_Id"].ToString(),"Subject_Id","Name","Select Subject_Id,Name from Subject order by Subject_id desc",Subject_Id);
				}

				int count=0;
				// Type id 6 is treated as a two-choice question whose first two choices get fixed
				// texts; every other type asks qtDal how many choices the question has.
				if( Request["typeid"]!="6" )
					count = qtDal.GetAnswerCountById(Request["id"]);
				else
				{
					count = 2;
					SelA.Text = "正确";
					SelB.Text = "错误";
				}
				// Selects the DropSel item whose value equals count. When none matches, DropSel
				// keeps its current selection, and GetAnswerCount later reads DropSel rather than
				// count.
				foreach( ListItem li in DropSel.Items )
				{
					if( li.Value == count.ToString() )
					{
						DropSel.ClearSelection();
						li.Selected = true;
						break;
					}
				}
				// More than two choices shows the E–H rows according to DropSel; two or fewer
				// hides rows C and D and the choice-count row, leaving only A and B.
				if( count>2 )
					GetAnswerCount();
				else
					JudgeQuestion();
				// Must follow the rebuild above, since BindType_Id clears Type_Id and the stored
				// letter has to exist in the new list; for a new question Label2 is empty.
				Type_Id.SelectedValue = Label2.Text;
				string s = Type_Id.SelectedValue;
			}
			catch( Exception ) {}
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
			this.DropSel.SelectedIndexChanged += new System.EventHandler(this.DropSel_SelectedIndexChanged);
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
			this.ButClose1.Click += new System.EventHandler(this.ButClose_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		/// <summary>
		/// 设定CheckBox的状态
		/// </summary>
		/// <param name="val">要设定的值</param>
		/// <param name="cb">CheckBox控件</param>
		private void SettCheckBox(string val,CheckBox cb)
		{
			// Any value other than "1", including null, leaves the box unchecked; GetCheckBoxVal
			// maps the state back to "1" or "0".
			if(val=="1")
			{
				cb.Checked = true;
			}
			else
				cb.Checked = false;
		}


		private void imgbtn_Return_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{

		}


		/// <summary>
		/// 获取CheckBox值
		/// </summary>
		/// <param name="cb"></param>
		/// <returns></returns>
		private string GetCheckBoxVal(CheckBox cb)
		{
			if(cb.Checked)
				return "1";
			else
				return "0";
		}


		/// <summary>
		/// 保存信息
		/// </summary>
		private void btn_Save_Click(object sender, System.EventArgs e)
		{
			try
			{
				SqlParameter[] parms;
				// No id means insert. The answer is the selected letter in Type_Id, and choice
				// boxes hidden by GetAnswerCount were emptied, so they save as empty text.
				if( Request["id"]==null )
				{   
					parms = new SqlParameter[]{
												  conn.MakeParam("@Content",Content.Text),
												  conn.MakeParam("@Answer",Type_Id.SelectedItem.Value),
												  conn.MakeParam("@SelA",SelA.Text),
												  conn.MakeParam("@SelB",SelB.Text),
												  conn.MakeParam("@SelC",SelC.Text),
												  conn.MakeParam("@SelD",SelD.Text),
												  conn.MakeParam("@SelE",SelE.Text),
												  conn.MakeParam("@SelF",SelF.Text),
												  conn.MakeParam("@SelG",SelG.Text),
												  conn.MakeParam("@SelH",SelH.Text),
												  conn.MakeParam("@Subject_Id",Subject_Id.SelectedItem.Value),
												  conn.MakeParam("@Type_Id",Request["typeid"]),
												  conn.MakeParam("@Score",txtScore.Text),
												  conn.MakeParam("@difficulty",DropDif.SelectedValue)
											  };
					string strSql = "insert into Question(Content,Answer,SelA,SelB,SelC,SelD,SelE,SelF,SelG,SelH,Subject_Id,Type_Id,Score,difficulty) values(@Content,@Answer,@SelA,@SelB,@SelC,@SelD,@SelE,@SelF,@SelG,@SelH,@Subject_Id,@Type_Id,@Score,@difficulty)";
					conn.RunProc(strSql,parms);
					// Returns to the list for the same subject and type after inserting.
					Response.Redirect("admin_ExamPaper.aspx?Subject_Id="+Subject_Id.SelectedItem.Value+"&TypeId="+Request["typeid"]);
				}
				else
				{
					string test_id = Request["id"].ToString();
					// The update leaves Type_Id unchanged, so a question keeps the type it was
					// inserted with.
					string strSql = "update Question set Content=@Content,Answer=@Answer,SelA=@SelA,SelB=@SelB,SelC=@SelC,SelD=@SelD,SelE=@SelE,SelF=@SelF,SelG=@SelG,SelH=@SelH,Subject_Id=@Subject_Id,Score=@Score,difficulty=@difficulty where Question_id=@id";
					parms = new SqlParameter[]{
												  conn.MakeParam("@Content",Content.Text),
												  conn.MakeParam("@Answer",Type_Id.SelectedItem.Value),
												  conn.MakeParam("@SelA",SelA.Text),
												  conn.MakeParam("@SelB",SelB.Text),
												  conn.MakeParam("@SelC",SelC.Text),
												  conn.MakeParam("@SelD",SelD.Text),
												  conn.MakeParam("@SelE",SelE.Text),
												  conn.MakeParam("@SelF",SelF.Text),
												  conn.MakeParam("@SelG",SelG.Text),
												  conn.MakeParam("@SelH",SelH.Text),
												  conn.MakeParam("@Subject_Id",Subject_Id.SelectedItem.Value),
												  conn.MakeParam("@id",Request["id"].ToString()),
												  conn.MakeParam("@Score",txtScore.Text),
												  conn.MakeParam("@difficulty",DropDif.SelectedValue)
											  };
					conn.RunProc(strSql,parms);
					// Sets returnValue to '1' for the window that opened this page, then closes
					// it.
					this.Page.RegisterStartupScript("","<script>returnValue='1';window.close();</script>");
				}
			}
			catch(System.Threading.ThreadAbortException){ throw; }
			catch(Exception)
			{
				// Response.Redirect ends the request with ThreadAbortException, which is rethrown
				// above so a successful insert is not reported as a failure; any other error shows
				// this alert.
				this.Page.RegisterStartupScript("saveError","<script>alert('保存失败');</script>");
			}
		}


		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("admin_ExamPaper.aspx?Subject_Id="+Subject_Id.SelectedItem.Value+"&TypeId="+Request["typeid"]);
		}

		#region 数据库连接
		/// <summary>
		/// conn builds parameters, runs SQL and binds controls; qtDal supplies the choice count
		/// read in Init_Data.
		/// </summary>
		protected Config conn = new Config();
		private QuestionDAL qtDal = new QuestionDAL();
		#endregion
		private void DropSel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing the choice count reshows the rows and rebuilds the answer list; the rebuild
			// clears Type_Id, so the selected answer falls back to the first letter.
			GetAnswerCount();
		}

		/// <summary>
		/// 按数量绑定答案选项（A-H）
		/// </summary>
		public void BindType_Id(int count)
		{
			Type_Id.Items.Clear();
			// Letters are taken from the start of A–H, so count 3 gives A, B, C; count is expected
			// to lie between 0 and 8.
			string[] s = new string[]{"A","B","C","D","E","F","G","H"};
			for(int i=0;i<count;i++)
			{
				ListItem li = new ListItem();
				li.Text = s[i];
				li.Value = s[i];
				Type_Id.Items.Add(li);
			}
		}
		/// <summary>
		/// 设置显示的答案选项
		/// </summary>
		private void GetAnswerCount()
		{
			HtmlTableRow[] trs = new HtmlTableRow[]{TrE,TrF,TrG,TrH};
			Control[] rems = new Control[]{SelE,SelF,SelG,SelH};
			// Example: a DropSel value of 6 gives c = 2, so rows E and F are shown, while G and H
			// are hidden and SelG and SelH are emptied; the answer list then holds A–F. Rows A–D
			// are never touched here.
			int count = Convert.ToInt32(DropSel.SelectedValue);
			if( count>4 )
			{
				int c =count-4;
				for(int i=0;i<c;i++)
				{
					trs[i].Style.Add("DISPLAY","block");
				}
				for(int i=c;i<4;i++)
				{
					trs[i].Style.Add("DISPLAY","none");
					((TextBox)rems[i]).Text = "";
				}
			}
			else
			
			{
				// With four or fewer choices, all of E–H are hidden and emptied so their old text
				// is not saved with the question.
				for(int i=0;i<4;i++)
				{
					trs[i].Style.Add("DISPLAY","none");
					rems[i].ToString();
					((TextBox)rems[i]).Text = "";
				}
			}
			BindType_Id(count);
		}

		/// <summary>
		/// 设置为判断题
		/// </summary>
		public void JudgeQuestion()
		{
			// Rows A and B stay visible; C and D are hidden, but their text boxes are not cleared.
			TrC.Style.Add("DISPLAY","none");
			TrD.Style.Add("DISPLAY","none");			
			BindType_Id(2);
			TrSel.Style.Add("DISPLAY","none");
		}

		private void ButClose_Click(object sender, System.EventArgs e)
		{
			this.Page.RegisterStartupScript("","<script>window.close();</script>");
		}

	}
}
