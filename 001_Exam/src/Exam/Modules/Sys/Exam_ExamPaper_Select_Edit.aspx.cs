/*
 * Backs a page that creates or edits a multiple-choice question with up to twelve options, A to K
 * plus O, each made of an option text box and a correct-answer check box. On the first request
 * Page_Load styles the controls. When the query string has an id it loads the stored question into
 * the form; otherwise it only fills the subject list. DropAnswer sets how many options are in use,
 * and GetAnswerCount hides and blanks the option rows past that count. Saving either inserts a new
 * Question row and redirects to the list, or updates the loaded row and closes the window, with
 * every form value sent as a SQL parameter.
 */
using System;
using System.Drawing.Printing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using Exam.Modules.DAL;
namespace Exam.Modules.Sys
{
	/// <summary>
	/// The query string drives the page. An id selects edit mode and its absence selects new mode,
	/// while typename, typeid and Subject_Id carry context from the list page.
	/// </summary>
	public class admin_ExamPaper_Select_Edit : System.Web.UI.Page
	{
        /// <summary>
        /// One helper instance serves every database call, control styling call and alert on this
        /// page, and ASP.NET creates a fresh page object, and so a fresh helper, for each request.
        /// </summary>
        protected Config conn = new Config();
        private QuestionDAL qtDal = new QuestionDAL();
            
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DropDownList Subject_Id;
		protected System.Web.UI.WebControls.TextBox Content;
		protected System.Web.UI.WebControls.Button btn_Return;

		protected System.Web.UI.WebControls.TextBox SelA;
		protected System.Web.UI.WebControls.CheckBox AnswerA;
		protected System.Web.UI.WebControls.CheckBox AnswerB;
		protected System.Web.UI.WebControls.CheckBox AnswerC;

		protected System.Web.UI.WebControls.TextBox SelB;
		protected System.Web.UI.WebControls.TextBox SelC;
		protected System.Web.UI.WebControls.TextBox txtScore;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.DropDownList DropDif;
		protected System.Web.UI.WebControls.CheckBox AnswerO;
		protected System.Web.UI.WebControls.TextBox SelO;
		protected System.Web.UI.WebControls.CheckBox AnswerD;
		protected System.Web.UI.WebControls.TextBox SelD;
		protected System.Web.UI.WebControls.CheckBox AnswerE;
		protected System.Web.UI.WebControls.TextBox SelE;
		protected System.Web.UI.WebControls.TextBox SelF;
		protected System.Web.UI.WebControls.CheckBox AnswerG;
		protected System.Web.UI.WebControls.TextBox SelG;
		protected System.Web.UI.WebControls.CheckBox AnswerH;
		protected System.Web.UI.WebControls.TextBox SelH;
		protected System.Web.UI.WebControls.CheckBox AnswerI;
		protected System.Web.UI.WebControls.TextBox SelI;
		protected System.Web.UI.WebControls.CheckBox AnswerJ;
		protected System.Web.UI.WebControls.TextBox SelJ;
		protected System.Web.UI.WebControls.CheckBox AnswerK;
		protected System.Web.UI.WebControls.TextBox SelK;
		protected System.Web.UI.WebControls.CheckBox AnswerF;
		/// <summary>
		/// Rows for options E to K and O, in that order. GetAnswerCount shows or hides them by
		/// position, so this order must stay in step with its text box and check box arrays.
		/// Options A to D have no row here and are never hidden.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow TrE;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrF;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrG;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrH;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrI;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrJ;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrK;
		protected System.Web.UI.HtmlControls.HtmlTableRow TrO;
		/// <summary>
		/// Its selected value is read as the number of options in use and drives which rows
		/// GetAnswerCount shows.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList DropAnswer;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Button ButClose;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Data is loaded only on the first request. On postbacks view state already holds the
            // edited values, and reloading would overwrite the user's changes.
            if (!Page.IsPostBack)
            {
                Init_Prop();
                Init_Data();
            }
		}

        private void Init_Prop()
        {
            try
            {
                // Styling is applied only to the buttons and to the content and A to D text boxes.
                // A failure here is swallowed so it cannot stop the page from loading.
                Control[] cArr ={btn_Save, btn_Return };
                conn.CtrlAttributes(cArr, "htc_btn");
                cArr = new Control[] { Content, SelA,SelB,SelC ,SelD};
                conn.CtrlAttributes(cArr, "htc_txt");
            }
            catch (Exception)
            { }

        }

		private void Init_Data()
		{
            try
            {
                if (Request["typename"] != null)
                {
                    // The label text comes straight from the query string, so it is HTML-encoded
                    // before display.
                    this.Label1.Text = HttpUtility.HtmlEncode(Request["typename"]);
                }

                if (Request["id"] != null)
                {
                     
                    // These three arrays and strArr line up by position. The code below reads
                    // strArr[0] as the subject id and strArr[1] to strArr[12] as the answer flags
                    // A, B, C, D, E, F, G, H, I, J, K, O, in that order, and strArr[14] as the difficulty.
                    Control[] aEdit = new Control[] { Content, SelA, SelB, SelC, SelD, SelE, SelF, SelG, SelH, SelI, SelJ, SelK, SelO,txtScore };
                     string[] _fieldname = new string[] { "Content", "SelA", "SelB", "SelC", "SelD", "SelE", "SelF", "SelG", "SelH", "SelI", "SelJ", "SelK", "SelO","Score" };
                    string[] _fieldkey = new string[] { "Subject_Id", "AnswerA", "AnswerB", "AnswerC", "AnswerD", "AnswerE", "AnswerF", "AnswerG", "AnswerH", "AnswerI", "AnswerJ", "AnswerK", "AnswerO","ExamTest_Id","difficulty" };
                    string[] strArr = new string[] { "", "", "", "", "", "", "", "", "", "", "", "", "","","" };
                    int questionId;
                    // A missing or non-numeric id leaves questionId at 0. As a result, only an
                    // integer is ever concatenated into the detail query.
                    int.TryParse(Request["id"], out questionId);
                    // strArr is passed by ref and read afterwards by index. The two name arrays
                    // must keep their lengths and order matched with aEdit and with the indexes
                    // used below, or values land in the wrong controls.
                    conn.Detail(_fieldname, aEdit, _fieldkey, ref strArr, "Select * from Question where Question_id=" + questionId.ToString());
                    // Fills the subject list from the Subject table and passes the loaded subject
                    // id, strArr[0], as the value to select.
                    conn.SelCtrl(strArr[0], "Subject_Id", "Name", "Select Subject_Id,Name from Subject order by Subject_id desc", Subject_Id);
                  
                 

                    // A box is ticked only when its stored value is exactly "1"; any other value
                    // clears it.
                    SettCheckBox(strArr[1], AnswerA);
                    SettCheckBox(strArr[2], AnswerB);
                    SettCheckBox(strArr[3], AnswerC);
                    SettCheckBox(strArr[4], AnswerD);
                    SettCheckBox(strArr[5], AnswerE);
                    SettCheckBox(strArr[6], AnswerF);
                    SettCheckBox(strArr[7], AnswerG);
                    SettCheckBox(strArr[8], AnswerH);
                    SettCheckBox(strArr[9], AnswerI);
                    SettCheckBox(strArr[10], AnswerJ);
                    SettCheckBox(strArr[11], AnswerK);
                    SettCheckBox(strArr[12], AnswerO);
                    // The difficulty is applied only when an item has that value. Setting
                    // SelectedValue to a value missing from the list would throw, so an unknown or
                    // empty stored value keeps the list's default instead.
                    if (DropDif.Items.FindByValue(strArr[14]) != null)
                        DropDif.SelectedValue = strArr[14];

                    // The option count comes from the data layer for the raw id, and the
                    // DropAnswer item with the same value is selected. If no item matches, the
                    // list keeps its current selection.
                    int  count = qtDal.GetAnswerCountById(Request["id"]);
                    foreach (ListItem li in DropAnswer.Items)
                    {
                        if (li.Value == count.ToString())
                        {
                           li.Selected = true ;

                        }

                    }
                    // This runs after the answer flags and texts are filled, so it can blank
                    // unused options. For a question with 5 options, rows F to O are hidden and
                    // their texts and ticks are cleared even if the stored row had values there.
                    GetAnswerCount();

                    // In edit mode the close button replaces the return button, because saving in
                    // this mode closes the window rather than redirecting.
                    ButClose.Visible = true;
                    btn_Return.Visible = false;


                }
                else
                {

                    // New mode: the subject list is filled and the subject passed in the query
                    // string is preselected.
                    conn.SelCtrl(Request["Subject_Id"], "Subject_Id", "Name", "Select Subject_Id,Name from Subject order by Subject_id desc", Subject_Id);

                }
            }
            catch (Exception)
            {
                // After a load failure, saving is disabled so that a half-filled form cannot
                // overwrite the stored question.
                conn.Alert("读取试题失败", this.Page);
                btn_Save.Enabled = false;
            }
		}

        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load and the button handlers
			// are attached before the Load and postback events fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.DropAnswer.SelectedIndexChanged += new System.EventHandler(this.DropAnswer_SelectedIndexChanged);
			this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
			this.btn_Return.Click += new System.EventHandler(this.btn_Return_Click);
			this.ButClose.Click += new System.EventHandler(this.ButClose_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// The reverse of GetCheckBoxVal. Only the string "1" ticks the box; null, empty, "0" or
		/// any other value leaves it unticked.
		/// </summary>
		private void SettCheckBox(string val,CheckBox cb)
		{
			if(val=="1")
			{
				cb.Checked=true;
				return ;
			}
			cb.Checked=false;
		}

		private void imgbtn_Return_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
		
		}
		/// <summary>
		/// Maps a check box to the "1"/"0" flag stored in the Answer columns, so a value saved here
		/// reads back the same way through SettCheckBox.
		/// </summary>
		private string GetCheckBoxVal(CheckBox cb)
		{
			if(cb.Checked)
				return "1";
			return "0";
		
		}
		private void btn_Save_Click(object sender, System.EventArgs e)
		{
            try
            {
                // At least one of options A to O must be ticked before anything is saved.
                if (AnswerA.Checked == false && AnswerB.Checked == false && AnswerC.Checked == false && AnswerD.Checked == false
                    && AnswerE.Checked == false && AnswerF.Checked == false && AnswerG.Checked == false && AnswerH.Checked == false
                    && AnswerI.Checked == false && AnswerJ.Checked == false && AnswerK.Checked == false && AnswerO.Checked == false)
                {
                    conn.Alert("至少选择一个答案", this.Page);
                    return;
                }
                // With no id in the query string the question is new and is inserted; otherwise
                // the row with that id is updated.
                if(Request["id"] ==null)
                {
                    // Type_Id is taken from the typeid query value and is written only on insert.
                    // Subject, score and difficulty come from the form.
                    SqlParameter[] workParms ={

                                               conn.MakeParam("@Content",Content.Text),
                                                conn.MakeParam("@AnswerA",GetCheckBoxVal(AnswerA)),
                                                conn.MakeParam("@AnswerB",GetCheckBoxVal(AnswerB)),
                                                conn.MakeParam("@AnswerC",GetCheckBoxVal(AnswerC)),
                                                conn.MakeParam("@AnswerD",GetCheckBoxVal(AnswerD)),
                                                conn.MakeParam("@AnswerE",GetCheckBoxVal(AnswerE)),
                                                conn.MakeParam("@AnswerF",GetCheckBoxVal(AnswerF)),
                                                conn.MakeParam("@AnswerG",GetCheckBoxVal(AnswerG)),
                                                conn.MakeParam("@AnswerH",GetCheckBoxVal(AnswerH)),
                                                conn.MakeParam("@AnswerI",GetCheckBoxVal(AnswerI)),
                                                conn.MakeParam("@AnswerJ",GetCheckBoxVal(AnswerJ)),
                                                conn.MakeParam("@AnswerK",GetCheckBoxVal(AnswerK)),
                                                conn.MakeParam("@AnswerO",GetCheckBoxVal(AnswerO)),
                                                conn.MakeParam("@SelA",SelA.Text),
                                                conn.MakeParam("@SelB",SelB.Text),
                                                conn.MakeParam("@SelC",SelC.Text),
                                                conn.MakeParam("@SelD",SelD.Text),
                                                 conn.MakeParam("@SelE",SelE.Text),
                                                 conn.MakeParam("@SelF",SelF.Text),
                                                 conn.MakeParam("@SelG",SelG.Text),
                                                 conn.MakeParam("@SelH",SelH.Text),
                                                 conn.MakeParam("@SelI",SelI.Text),
                                                 conn.MakeParam("@SelJ",SelJ.Text),
                                                 conn.MakeParam("@SelK",SelK.Text),
                                                 conn.MakeParam("@SelO",SelO.Text),
                                                

                                                 conn.MakeParam("@Subject_Id",Subject_Id.SelectedItem.Value),
                                                conn.MakeParam("@Type_Id",Request["typeid"]),
                                                conn.MakeParam("@Score",this.txtScore.Text),
                                                conn.MakeParam("@difficulty",this.DropDif.SelectedValue)
                                     };
                    string sql = "insert into Question(Content,AnswerA,AnswerB,AnswerC,AnswerD,AnswerE,AnswerF,AnswerG,AnswerH,AnswerI,AnswerJ,AnswerK,AnswerO,SelA,SelB,SelC,SelD,SelE,SelF,SelG,SelH,SelI,SelJ,SelK,SelO,Subject_Id,Type_Id,Score,difficulty) values(@Content,@AnswerA,@AnswerB,@AnswerC,@AnswerD,@AnswerE,@AnswerF,@AnswerG,@AnswerH,@AnswerI,@AnswerJ,@AnswerK,@AnswerO,@SelA,@SelB,@SelC,@SelD,@SelE,@SelF,@SelG,@SelH,@SelI,@SelJ,@SelK,@SelO,@Subject_Id,@Type_Id,@Score,@difficulty)";
                    conn.RunProc(sql, workParms);
                    // Redirects to the list with the same subject and type, so the list opens
                    // where the user came from.
                    Response.Redirect("admin_ExamPaper.aspx?Subject_Id=" + Subject_Id.SelectedItem.Value + "&TypeId=" + Request["typeid"]);

                }
                else
                {

                    // The update sets every column written by the insert except Type_Id, so a
                    // question keeps its type when edited. The row is matched by the id query
                    // value.
                    string sql = "update Question set Content=@Content,AnswerA=@AnswerA,AnswerB=@AnswerB,AnswerC=@AnswerC,AnswerD=@AnswerD,AnswerE=@AnswerE,AnswerF=@AnswerF,AnswerG=@AnswerG,AnswerH=@AnswerH,AnswerI=@AnswerI,AnswerJ=@AnswerJ,AnswerK=@AnswerK,AnswerO=@AnswerO,SelA=@SelA,SelB=@SelB,SelC=@SelC,SelD=@SelD,SelE=@SelE,SelF=@SelF,SelG=@SelG,SelH=@SelH,SelI=@SelI,SelJ=@SelJ,SelK=@SelK,SelO=@SelO,Subject_Id=@Subject_Id,Score=@Score,difficulty=@difficulty where Question_id=@id";
                    SqlParameter[] workParms ={

                                               conn.MakeParam("@Content",Content.Text),
                                                conn.MakeParam("@AnswerA",GetCheckBoxVal(AnswerA)),
                                                conn.MakeParam("@AnswerB",GetCheckBoxVal(AnswerB)),
                                                conn.MakeParam("@AnswerC",GetCheckBoxVal(AnswerC)),
                                                conn.MakeParam("@AnswerD",GetCheckBoxVal(AnswerD)),
                                                conn.MakeParam("@AnswerE",GetCheckBoxVal(AnswerE)),
                                                conn.MakeParam("@AnswerF",GetCheckBoxVal(AnswerF)),
                                                conn.MakeParam("@AnswerG",GetCheckBoxVal(AnswerG)),
                                                conn.MakeParam("@AnswerH",GetCheckBoxVal(AnswerH)),
                                                conn.MakeParam("@AnswerI",GetCheckBoxVal(AnswerI)),
                                                conn.MakeParam("@AnswerJ",GetCheckBoxVal(AnswerJ)),
                                                conn.MakeParam("@AnswerK",GetCheckBoxVal(AnswerK)),
                                                conn.MakeParam("@AnswerO",GetCheckBoxVal(AnswerO)),
                                                conn.MakeParam("@SelA",SelA.Text),
                                                conn.MakeParam("@SelB",SelB.Text),
                                                conn.MakeParam("@SelC",SelC.Text),
                                                conn.MakeParam("@SelD",SelD.Text),
                                                 conn.MakeParam("@SelE",SelE.Text),
                                                 conn.MakeParam("@SelF",SelF.Text),
                                                 conn.MakeParam("@SelG",SelG.Text),
                                                 conn.MakeParam("@SelH",SelH.Text),
                                                 conn.MakeParam("@SelI",SelI.Text),
                                                 conn.MakeParam("@SelJ",SelJ.Text),
                                                 conn.MakeParam("@SelK",SelK.Text),
                                                 conn.MakeParam("@SelO",SelO.Text),
                                                

                                                 conn.MakeParam("@Subject_Id",Subject_Id.SelectedItem.Value),
                                                  conn.MakeParam("@id",Request["id"].ToString()),
                                                  conn.MakeParam("@Score",this.txtScore.Text),
                                                  conn.MakeParam("@difficulty",this.DropDif.SelectedValue)
                                     };
                    conn.RunProc(sql, workParms);
                     
                    // Sets the window's returnValue to '1' before closing, so the page that opened
                    // this one can tell that a save happened.
                    Page.RegisterStartupScript("", "<script>returnValue='1';window.close();</script>");
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // Any other failure, such as a database error or an invalid score, shows a
                // save-failed alert and leaves the form as entered.
                conn.Alert("保存失败", this.Page);
            }
		}

		private void btn_Return_Click(object sender, System.EventArgs e)
		{
			
			// Goes back to the list without saving, keeping the selected subject and the type from
			// the query string.
			Response.Redirect("admin_ExamPaper.aspx?Subject_Id="+Subject_Id.SelectedItem.Value +"&TypeId="+Request["typeid"]);
		}

		private void DropAnswer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		    // Reapplies row visibility when the option count changes on a postback. Rows that
		    // become hidden lose their text and tick immediately.
		    this.GetAnswerCount();
		}
		private void GetAnswerCount()
		{
			HtmlTableRow[] trArr ={TrE,TrF,TrG,TrH,TrI,TrJ,TrK,TrO};
			Control[] contrArr ={ SelE,SelF,SelG,SelH,SelI,SelJ,SelK,SelO};
            Control[] contrArr2 = { AnswerE, AnswerF, AnswerG, AnswerH, AnswerI, AnswerJ, AnswerK, AnswerO };

			// Options A to D are always shown, so only the count above 4 opens extra rows. For
			// example, a value of 6 gives lastnum 2, which shows TrE and TrF and hides and blanks
			// TrG to TrO.
			int num =Convert.ToInt32( DropAnswer.SelectedValue);
			if(num>4)
			{
				int lastnum =num-4;
				for(int i=0 ;i < lastnum ;i++)
				{
                    trArr[i].Style.Add("DISPLAY", "block");
				}
				// Hidden rows are also emptied and unticked, so a saved question never keeps text
				// or a correct-answer flag for an option the user can no longer see.
				for(int i=lastnum ;i <8 ;i++)
				{
				 trArr[i].Style.Add("DISPLAY","none");
                    ((TextBox)contrArr[i]).Text = "";
                    ((CheckBox)contrArr2[i]).Checked = false;
				}

			}
			else
			{
				// At 4 or fewer, all eight optional rows are hidden and cleared, leaving only A to
				// D.
				for(int i=0 ;i <8 ;i++)
				{
				 	trArr[i].Style.Add("DISPLAY", "none");
                    ((TextBox)contrArr[i]).Text = "";
                    ((CheckBox)contrArr2[i]).Checked = false;
				}

			}


		}

		private void ButClose_Click(object sender, System.EventArgs e)
		{
			// Closes the window without setting returnValue, so the opener gets no save signal
			// from this path.
			Page.RegisterStartupScript("", "<script>window.close();</script>");
		}

		 
	}
}
