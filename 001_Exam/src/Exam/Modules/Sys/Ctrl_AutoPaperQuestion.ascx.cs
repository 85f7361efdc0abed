/*
 * User control that builds an exam paper step by step, handling one question type per step and
 * picking the questions automatically. The wizard keeps its state in labels so it survives
 * postbacks through view state. paperId and lblurl hold the paper and subject from the query
 * string, and lbltypeid is the zero-based index into qDAL.GetQuestionType(). lblCount carries the
 * question number from one add to the next, and lblQORS collects the per-type summary. Each Next
 * click adds questions for the current type and moves the index on; at the last type Next is
 * swapped for btAchieve, which adds the final batch and returns to the paper list.
 */
namespace Exam.Modules.Sys
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using global::Exam.Modules.DAL;
	/// <summary>
	///Ctrl_AutoPaperQuestion 的摘要说明。
	/// </summary>
	public class AutoPaperQuestion : System.Web.UI.UserControl
	{

	  private  PaperDAL pDAL=new PaperDAL();
	  private  QuestionTypeDAL qDAL=new QuestionTypeDAL();
	  private  PaperQuestionDAL pqDAL= new PaperQuestionDAL();
	  /// <summary>
	  /// Set through ref by pqDAL.GetQuestionInfo. A value of 1 leads to the "nothing to add" alert
	  /// and 2 to the "out of range" alert.
	  /// </summary>
	  protected int err=0;
	  protected System.Web.UI.WebControls.Label lbl;
	  protected System.Web.UI.WebControls.Button btnNext;
	  protected System.Web.UI.WebControls.Button btAchieve;
	  protected System.Web.UI.WebControls.Label paperId;
	  protected System.Web.UI.WebControls.Label Label2;
	  protected System.Web.UI.WebControls.TextBox txtCount;
	  protected System.Web.UI.WebControls.TextBox txtScore;
	  protected System.Web.UI.WebControls.Label lblCount;
	  protected System.Web.UI.WebControls.Label lbltypename;
	  protected System.Web.UI.WebControls.Label lbltypeid;
	  protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
	  protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
	  protected System.Web.UI.WebControls.Label Label1;
	  protected System.Web.UI.WebControls.Label lblNext;
	  protected System.Web.UI.WebControls.Label lblinfo;
	  protected System.Web.UI.WebControls.Label lblQORS;
	  protected System.Web.UI.WebControls.Label lblScore;
	  protected System.Web.UI.WebControls.Label lblQid;
	  protected System.Web.UI.WebControls.Label lblurl;

	  private void Page_Load(object sender, System.EventArgs e)
	  {

		if(!IsPostBack)
		{
			  if(Request.QueryString["id"]!=null)
			  {
					if(Request.QueryString["Subject_Id"]!=null)
					  {
					  lblurl.Text=Request.QueryString["Subject_Id"].Trim();
					  }
			  // Starts at the first question type. The step shown to the user is index + 1, so
			  // index 0 displays 第1步.
			  lbltypeid.Text="0";
			  paperId.Text=Request.QueryString["id"].Trim();//试卷ID
			  //初始化自动组卷的题型
			  lbltypename.Text=(System.Convert.ToInt32(lbltypeid.Text)+1).ToString()+" 、 "+(((QuestionType)(qDAL.GetQuestionType()[0])).type_name);
			  int i=System.Convert.ToInt32(lbltypeid.Text)+1;
			  lblNext.Text="第"+i+"步";
			  lblinfo.Text=(((QuestionType)(qDAL.GetQuestionType()[0])).type_name);

			  lblQid.Text="1";
			  // The finish button stays hidden until btnNext_Click reaches the last type.
			  btAchieve.Visible=false;
			  }
			  
		}
	  }

	    override protected void OnInit(EventArgs e)
		{
		  InitializeComponent();
		  base.OnInit(e);
		}

	    private void InitializeComponent()
		{    
		  this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
		  this.btAchieve.Click += new System.EventHandler(this.btAchieve_Click);
		  this.Load += new System.EventHandler(this.Page_Load);

		}
	  /// <summary>
	  /// 自动组卷
	  /// </summary>
	  /// <param name="sender"></param>
	  /// <param name="e"></param>
	  private void btnNext_Click(object sender, System.EventArgs e)
	  {
			if(paperId.Text.Trim().Length>0)
			{
			  int i=System.Convert.ToInt32(lblQid.Text);
			  i=i+1;
			  // An empty or "0" count skips adding for this type, but the summary is still
			  // appended and the wizard still moves on.
			  if(txtCount.Text!="" && txtCount.Text!="0")
			  {
				int scount=0;
				scount=AutoAddPQList(((QuestionType)qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)]).type_id,pqDAL.InputText(txtCount.Text),pqDAL.InputText(txtScore.Text));
				if(err==1)
				{
				Response.Write("<script>alert('没有所要添加的数据');</script>");
				}
				else if(err==2)
				{
				// scount is qs.Count from AutoAddPQList, the size of the list that GetQuestionInfo
				// returned.
				Response.Write("<script>alert('添加的数量超出范围,只添加"+scount+"题');</script>");
				}
			  }
				// The summary is appended for the type just handled, before lbltypeid is advanced.
				lblQORS.Text=scoreBind(((QuestionType)qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)]).type_id,lblQORS.Text,((QuestionType)qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)]).type_name);//显示组卷完成信息
				
				lbltypeid.Text=System.Convert.ToString(System.Convert.ToInt32(lbltypeid.Text)+1);
				// Example with three types (indices 0 to 2): from 0 the index becomes 1, which is
				// below 2, so step 2 is shown. The next click makes it 2, equal to Count - 1, so
				// the branch below shows step 3 and swaps the buttons.
				if( System.Convert.ToInt32((lbltypeid.Text))<((qDAL.GetQuestionType()).Count-1))
				{
				lbltypename.Text=(System.Convert.ToInt32(lbltypeid.Text)+1).ToString()+" 、 "+(((QuestionType)(qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)])).type_name);
				int i_next=System.Convert.ToInt32(lbltypeid.Text)+1;
				lblNext.Text="第"+i_next+"步";
				lblinfo.Text=(((QuestionType)(qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)])).type_name);
				}
				else if(((qDAL.GetQuestionType()).Count-1)==System.Convert.ToInt32(lbltypeid.Text))//点击OnNext到了最后一个题型
				{
				lbltypename.Text=(System.Convert.ToInt32(lbltypeid.Text)+1)+" 、 "+(((QuestionType)(qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)])).type_name);
				int i_next=System.Convert.ToInt32(lbltypeid.Text)+1;
				lblNext.Text="第"+i_next+"步";
				lblinfo.Text=(((QuestionType)(qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)])).type_name);
				btnNext.Visible=false;
				btAchieve.Visible=true;

				}
			  lblQid.Text=i.ToString().Trim();
			  txtCount.Text="";
			  txtScore.Text="";
			  err=0;
				
			}

	  }
	    /// <summary>
	  /// 初始化标签组卷个数
	  /// </summary>
	  /// <param name="typeid">该类型题目类型ID</param>
	  /// <param name="info">组卷信息</param>
	  /// <param name="typename">题目类型名</param>
	  /// <returns></returns>
	  private string scoreBind(string typeid,string info ,string typename)
	  {

		  if(typeid!="")
		  {
		  info=info+typename + "： " ;
		  // Count and score totals are read back for the whole paper and this type, so they
		  // include questions of this type added before this step.
		  info=info+"   (共"+pqDAL.GetPQCountbyTyepId(typeid,paperId.Text)+"题 , 共"+
		  pqDAL.GetPQScoreCountbyTyepId(typeid,paperId.Text)+"分 ) ";
		  // lblScore is refreshed with a paper-wide figure, passing an empty question id.
		  lblScore.Text=pqDAL.GetScorebyPaperIDAndQuestionID(paperId.Text,"");
		  }
		  // An empty typeid returns info unchanged.
		  return info;

	  }
	  #region 自动组卷
	  /// <summary>
	  /// 自动组卷
	  /// </summary>
	  /// <param name="tyepid">题匣类型</param>
	  /// <param name="Count">需要大到的个数</param>
	  /// <param name="Score">需要达到的分数</param>
	  /// <returns>返回完成个数</returns>
	  private int AutoAddPQList(string tyepid, string Count ,string Score)
	  {
		int qid=1;//题号
		// Question numbering continues from the value the previous call stored in lblCount; on the
		// first add it starts at 1.
		if(lblCount.Text.Trim().Length>0)
		{
		 qid=System.Convert.ToInt32(lblCount.Text) ;
		}
		string id=paperId.Text;//试卷ID

		// Only the first result of the lookup is used, and its Subject_Id limits the pool of
		// questions.
		PaperInfo pi=(PaperInfo)pDAL.GetPaperInfoByID(id)[0];

		int subject_id=System.Convert.ToInt32(pi.Subject_Id);
		int type_id=System.Convert.ToInt32(tyepid);
		// Throws if the count, after InputText, is not an integer.
		int Max_Count=System.Convert.ToInt32(Count);
		ArrayList qs=pqDAL.GetQuestionInfo(subject_id,type_id, Max_Count,ref err);//自动生成试题集合
		// The insert's return value is kept in lblCount and becomes qid on the next call.
		lblCount.Text=pqDAL.AutoAddPQList(qs,qid,id,Score).ToString().Trim();//向数据库添加组卷数据 
		return qs.Count;
	
	  }
	  #endregion

      private void btAchieve_Click(object sender, System.EventArgs e)
      {
				if(paperId.Text.Trim().Length>0)
				{
				  int i=System.Convert.ToInt32(lblQid.Text);
				  i=i+1;
				  if(txtCount.Text!="" && txtCount.Text!="0")
				  {
					// Adds the final type's questions. Unlike Next, it appends no summary, because
					// the page redirects right after.
					AutoAddPQList(((QuestionType)qDAL.GetQuestionType()[System.Convert.ToInt32(lbltypeid.Text)]).type_id,pqDAL.InputText(txtCount.Text),pqDAL.InputText(txtScore.Text));
					if(err==1)
					{
					Response.Write("<script>alert('没有所要添加的数据');</script>");
					}
					else if(err==2)
					{
					Response.Write("<script>alert('添加的数量超出范围');</script>");
					}

				  }
				// Returns to the paper list for the subject captured on the first load.
				Response.Redirect("admin_Paper.aspx?Subject_Id="+lblurl.Text);
        
				}
      }
	}
}
