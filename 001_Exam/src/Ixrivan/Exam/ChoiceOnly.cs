/*
 * Single-choice question type built from an existing Question: it renders its answers as a radio
 * group, stores which answers are correct, and grades a submitted pick. UpdateAnswerData reads a
 * comma list of answer IDs from the context's "answer" value and sets or clears the isanswer flag
 * on Exam_answer rows in one batch. The two ToHtml overloads mark radios as checked from either
 * the stored correct answers or a given list of submitted IDs. ToHtmlEx reddens the title and
 * checks the stored correct answers when the submission misses any of them. CheckAnswer reads the
 * posted "only"+ID value, records it as an "A" node and updates the rate.
 */
using System;

namespace Ixrivan.Exam
{
	/// <summary>
	/// ChoiceOnly	<br></br>
	/// 单选题
	/// </summary>
	public class ChoiceOnly : Question
	{
		
		public ChoiceOnly(Question question)
		{
			// Every member below reads _answers, _title, _ID and _permutation, so they depend on
			// what QuestionCopy carries over from the given question.
			this.QuestionCopy(question);
		}
		/// <summary>
		/// GetAnswerList
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		private System.Collections.ArrayList GetAnswerList(Context ctx)
		{
			// A null or empty "answer" value gives an empty list. Otherwise the text is split on
			// commas without trimming, so "3, 5" yields "3" and " 5", and " 5" matches no ID
			// later.
			object data = ctx.GetValue("answer");
			if(data != null && data.ToString() != "")
			{
				string answer = data.ToString();
				return new System.Collections.ArrayList(answer.Split(','));
			}
			else
			{
				return new System.Collections.ArrayList();
			}
		}
		#region Overrided Function
		/// <summary>
		/// UpdateAnswerData
		/// </summary>
		/// <param name="ctx"></param>
		public override void UpdateAnswerData(Context ctx)
		{
			// An empty list leaves the database untouched.
			System.Collections.ArrayList aryanswer = GetAnswerList(ctx);
			if(aryanswer.Count > 0)
			{
				string correctanswerid = "";
				string errransweridsql = "";
				int correctanswerCount = 0;
				int errransweridCount=0;
				// Each stored answer goes into exactly one of two comma lists: IDs found among the
				// submitted strings and all others. Example: answers 11, 12 and 13 with "12"
				// submitted give correctanswerid "12" and errransweridsql "11,13".
				foreach(Answer answer in _answers)
				{
					if(aryanswer.Contains(answer.ID.ToString()))
					{
                        correctanswerCount++;
                        // The counters put a comma before every ID except the first.
                        if (correctanswerCount > 1) { correctanswerid += ","; }
						correctanswerid += answer.ID;
					}
					else
					{
                        errransweridCount++;
                        if (errransweridCount > 1) { errransweridsql += ","; }
						errransweridsql += answer.ID;
					}
				}
				// sql1 only touches rows whose isanswer is 0 or NULL, and sql2 only rows that are
				// currently 1. An empty ID list blanks its statement so that no empty "in()" is
				// sent.
				string sql1 =String.Format( "update Exam_answer set isanswer=1 where isnull(isanswer,0)=0 and id in({0}) ",correctanswerid);
				if (correctanswerid == "") { sql1 = ""; }
				string sql2 =	String.Format("update Exam_answer set isanswer=0 where isanswer=1 and id in({0})",errransweridsql);
				if (errransweridsql == "") { sql2 = "";}
				
				Ixrivan.DB.Database database = Ixrivan.Application.DatabaseFactory.GetDatabase(Ixrivan.Application.DatabaseFactory.MainHRID );
				// Both statements run in a single Execute call; sql1 ends with a space, so the
				// joined text keeps them apart.
				database.Execute(sql1 + sql2);
			}
		}
		/// <summary>
		/// GetAnswerList
		/// </summary>
		/// <returns></returns>
		public override System.Collections.ArrayList GetAnswerList()
		{
			// Unlike the private overload, this returns the ID values themselves rather than
			// strings, and only for answers flagged IsAnswer.
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach(Answer answer in _answers)
			{
				if(answer.IsAnswer)
				{
					list.Add(answer.ID);
				}
			}
			return list;			
		}
		/// <summary>
		/// ToHtml
		/// </summary>
		/// <param name="showAnswer"></param>
		/// <returns></returns>
		public override string ToHtml(bool showAnswer)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();		
			html.AppendFormat("<span class='question_title'>{0}</span><ul class=\"answerlist\">",this.FormatHtmlString(this._title));
			// i is a 1-based position used only in the element id "only{ID}_{i}" that ties each
			// label to its radio. The shared name "only{ID}" groups the radios so only one can be
			// picked, and it is the key CheckAnswer reads.
			int i = 1;
			foreach(Answer answer in _answers)
			{
				string answerli = "answerlistli";
				// Auto uses "answerlistli1" only for titles longer than 20 characters, so a
				// 25-character title gets it. Vertical always uses it, and any other layout keeps
				// "answerlistli".
				if(_permutation == Permutation.Auto)
				{
					if(answer.Title.Length > 20)
					{
						answerli = "answerlistli1";
					}
				}
				else if(_permutation == Permutation.Vertical) 
				{
					answerli = "answerlistli1";
				}
				
				string checkedans = "";
				// With showAnswer false no radio is checked.
				if(showAnswer)	
				{
					if(answer.IsAnswer)
					{ checkedans = "checked"; }
				}
				html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"radio\" id=\"only{1}_{5}\" name=\"only{1}\" value=\"{2}\" {4} />&nbsp;</td><td style=\"padding-top:3px\"><label for=\"only{1}_{5}\">{3}</label></td></tr></table></li>",answerli,_ID,answer.ID,this.FormatHtmlString(answer.Title),checkedans,i++);
			}
			html.Append("</ul>");
			return html.ToString();
		}
		/// <summary>
		/// ToHtml
		/// </summary>
		/// <param name="AnswerList"></param>
		/// <returns></returns>
		public override string ToHtml(System.Collections.ArrayList AnswerList)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();		
			html.AppendFormat("<span class='question_title'>{0}</span><ul class=\"answerlist\">",this.FormatHtmlString(this._title));
			int i = 1;
			foreach(Answer answer in _answers)
			{
				string answerli = "answerlistli";
				if(_permutation == Permutation.Auto)
				{
					if(answer.Title.Length > 20)
					{
						answerli = "answerlistli1";
					}
				}
				else if(_permutation == Permutation.Vertical) 
				{
					answerli = "answerlistli1";
				}

				string checkedans = "";
				// Matching compares against answer.ID.ToString(), so list entries must be strings;
				// boxed integers in AnswerList never match.
				if(AnswerList.Contains(answer.ID.ToString()))
				{ checkedans = "checked";}
				html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"radio\" name=\"only{1}\" id=\"only{1}_{5}\" value=\"{2}\" {4} />&nbsp;</td><td style=\"padding-top:3px\"><label for=\"only{1}_{5}\">{3}</label></td></tr></table></li>",answerli,_ID,answer.ID,this.FormatHtmlString(answer.Title),checkedans,i++);
			}
			html.Append("</ul>");
			return html.ToString();
		}
		
		/// <summary>
		/// ToHtmlEx
		/// </summary>
		/// <param name="AnswerList"></param>
		/// <returns></returns>
		public override string ToHtmlEx(System.Collections.ArrayList AnswerList)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();		
			int i = 1;
			int countBq = 0,countDa = 0;
			// countBq counts correct answers the user picked, and countDa counts all correct
			// answers. Example: correct ID 12 with list {"12"} gives 1 == 1. Extra wrong IDs do
			// not change either count, and with no correct answers stored both stay 0.
			foreach(Answer answer in _answers)
			{
				if(AnswerList.Contains(answer.ID.ToString()) && answer.IsAnswer)
				{ countBq ++; }
				if (answer.IsAnswer)
				{countDa ++;}
			}
				// Match: plain title, with the user's own picks checked.
				if(countBq == countDa)
				{
					html.AppendFormat("<span class='question_title'>{0}</span><ul class=\"answerlist\">",this.FormatHtmlString(this._title));
					foreach(Answer answer in _answers)
					{
						string answerli = "answerlistli";
						if(_permutation == Permutation.Auto)
						{
							if(answer.Title.Length > 20)
							{
								answerli = "answerlistli1";
							}
						}
						else if(_permutation == Permutation.Vertical) 
						{
							answerli = "answerlistli1";
						}
				
						string checkedans = "";
						if(AnswerList.Contains(answer.ID.ToString()))
						{ checkedans = "checked";}
						html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"radio\" name=\"only{1}\" id=\"only{1}_{5}\" value=\"{2}\" {4} />&nbsp;</td><td style=\"padding-top:3px\"><label for=\"only{1}_{5}\">{3}</label></td></tr></table></li>",answerli,_ID,answer.ID,this.FormatHtmlString(answer.Title),checkedans,i++);
					}
							html.Append("</ul>");
				}
				
				else
				{
					// Mismatch: red title, with the stored correct answers checked in place of the
					// user's picks.
					html.AppendFormat("<span class='question_title' style=\"color:red;\">{0}</span><ul class=\"answerlist\">",this.FormatHtmlString(this._title));
					foreach(Answer answer in _answers)
					{
						string answerli = "answerlistli";
						if(_permutation == Permutation.Auto)
						{
							if(answer.Title.Length > 20)
							{
								answerli = "answerlistli1";
							}
						}
						else if(_permutation == Permutation.Vertical) 
						{
							answerli = "answerlistli1";
						}
				
						
						html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"radio\" name=\"only{1}\" id=\"only{1}_{5}\" value=\"{2}\" {4} />&nbsp;</td><td style=\"padding-top:3px\"><label for=\"only{1}_{5}\">{3}</label></td></tr></table></li>",answerli,_ID,answer.ID,this.FormatHtmlString(answer.Title),answer.IsAnswer?"checked":"" ,i++);
					}
					html.Append("</ul>");
				}

				
			
		
			return html.ToString();
		}
		
		/// <summary>
		/// CheckAnswer
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="xml"></param>
		/// <returns></returns>
		public override bool CheckAnswer(Context ctx, Ixrivan.Exam.Application.XmlDoc xml)
		{
			// The posted value is converted to int and recorded as an "A" node before grading. It
			// counts as right only if a stored answer flagged IsAnswer has that ID, and the first
			// such match returns at once.
			int answerInt = (int)Ixrivan.Application.TypeFactoryFacade.GetTypeInt().ToObject(ctx.GetValue("only"+ID));
			xml.CreateXmlNode(xml.CurrentXmlNode,"A","","",answerInt.ToString());
			foreach(Answer answer in _answers)
			{
				if(answer.IsAnswer && answer.ID == answerInt)
				{
					this.UpdateCurrentRate(true);
					return true;
				}
			}
			this.UpdateCurrentRate(false);
			return false;
		}
		#endregion
	}
}
