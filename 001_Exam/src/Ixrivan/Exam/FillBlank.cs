/*
 * Fill-in-the-blank question whose title carries its answers inline as [answer]...[/answer]
 * markers. UpdateAnswerData pulls the marked texts from the context's "_title", rewrites the
 * question's Exam_answer rows and clears its cache entry. The ToHtml overloads and ToHtmlEx
 * replace each marker with a text input named "fill"+ID, filled with the marker text, a submitted
 * list or nothing. CheckAnswer and CheckAnswerEx join the posted values and the stored titles into
 * comma strings and compare them ignoring case; CheckAnswerEx also counts blanks answered right.
 */
using System;
using System.Text.RegularExpressions;

namespace Ixrivan.Exam
{

	/// <summary>
	/// FillBlank
	/// </summary>
	public class FillBlank : Question
	{
		#region Construct
		public FillBlank(Question question)
		{
			this.QuestionCopy(question);
		}
		#endregion

		#region Private Function
		/// <summary>
		/// GetAnswerList
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		private System.Collections.ArrayList GetAnswerList(Context ctx)
		{
			// The title is lowercased first, so the extracted answers are stored in lowercase. The
			// lazy match stops at the nearest closing tag, so "[answer]a[/answer] x
			// [answer]b[/answer]" yields "a" and "b". The class [ \S\t] excludes line breaks, so a
			// marker spanning lines is not matched.
			string _TitleValue = ctx.GetValue("_title").ToString().ToLower();
			System.Collections.ArrayList answers = new System.Collections.ArrayList();
			Regex re = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);
			
			for(Match ma=re.Match(_TitleValue);ma.Success;ma=ma.NextMatch())
			{
				answers.Add(ma.Groups[2].ToString());
			}
			return answers;
		}
		/// <summary>
		/// ReplaceFirst
		/// </summary>
		private static string ReplaceFirst(string text, string oldValue, string newValue)
		{
			// Only the first ordinal occurrence is replaced, and the text comes back unchanged
			// when oldValue is absent. Because of this, two blanks with identical marker text each
			// get their own value in the list-based renderers.
			int idx = text.IndexOf(oldValue, StringComparison.Ordinal);
			if(idx < 0)
			{
				return text;
			}
			return text.Substring(0, idx) + newValue + text.Substring(idx + oldValue.Length);
		}
		#endregion

		#region Overrided Function
		/// <summary>
		/// UpdateAnswerData
		/// </summary>
		/// <param name="ctx"></param>
		public override void UpdateAnswerData(Context ctx)
		{
			System.Collections.ArrayList aryanswer = GetAnswerList(ctx);
			// A title without markers leaves the stored answers untouched.
			if(aryanswer.Count > 0)
			{
				// One batch deletes the old rows and inserts one row per marker. Titles are passed
				// as parameters @1, @2, ... in marker order, so two markers use "@1" and "@2".
				string sql = "delete from Exam_answer where questionID="+_ID;
				System.Collections.ArrayList parameters = new System.Collections.ArrayList();
				int i=1;
				foreach(string answer in aryanswer)
				{
					sql += String.Format(" insert into Exam_answer(questionID,title,isanswer) values({0},{1},1)",_ID,"@"+i);
					parameters.Add(answer);
					i++;
				}
				Ixrivan.DB.Database database = Ixrivan.Application.DatabaseFactory.GetDatabase(Ixrivan.Application.DatabaseFactory.MainHRID );
				database.Execute(sql,parameters);
				//清除数据
				Ixrivan.Exam.Application.SystemCache cache =	Ixrivan.Exam.Application.SystemCache.GetCache();
				// The cached copy of this question is dropped after its rows are rewritten.
				cache.ClearCache("question",_ID);
			}
		}
		/// <summary>
		/// GetAnswerList
		/// </summary>
		/// <returns></returns>
		public override System.Collections.ArrayList GetAnswerList()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach(Answer answer in _answers)
			{
				list.Add(answer.Title);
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
			string title = FormatHtmlString(_title);
			Regex re = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);

			Match ma=re.Match(title);
			int i = 0;
			// string.Replace swaps every occurrence of the matched marker at once. The loop still
			// walks the matches of the original string, because ma was taken before title was
			// reassigned. When shown, the answer is the marker's own content.
			while(ma.Success)
			{
					if(showAnswer)	
					{ title = title.Replace(ma.Groups[0].ToString(),"<input autocomplete=\"off\" name=\"fill"+_ID+"\" type=\"text\" onpaste=\"return false\" value=\""+ma.Groups[2].ToString()  +"\" class=\"fillblank\">") ; }
					else
					{ title = title.Replace(ma.Groups[0].ToString(),"<input autocomplete=\"off\" name=\"fill"+_ID+"\" type=\"text\" onpaste=\"return false\" class=\"fillblank\">"); }
				ma=ma.NextMatch();
				i++;
			}
			
			return title +"<br />";
		}
		/// <summary>
		/// ToHtml
		/// </summary>
		/// <param name="AnswerList"></param>
		/// <returns></returns>
		public override string ToHtml(System.Collections.ArrayList AnswerList)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();
			string title = FormatHtmlString(_title);
			Regex re = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);

			Match ma=re.Match(title);
			int i = 0;
			while(ma.Success)
			{
				// Inputs are read-only and submitted values are HTML-encoded. Blanks beyond the
				// end of the list render empty.
				if( i < AnswerList.Count)
				{
					
					title = ReplaceFirst(title, ma.Groups[0].ToString(),"<input autocomplete=\"off\" readonly name=\"fill"+_ID+"\" type=\"text\" value=\""+System.Web.HttpUtility.HtmlEncode(AnswerList[i].ToString())+"\" class=\"fillblank\">");
				}
				else
				{
					title = ReplaceFirst(title, ma.Groups[0].ToString(),"<input autocomplete=\"off\" readonly name=\"fill"+_ID+"\" type=\"text\" class=\"fillblank\">");					
				}
				ma=ma.NextMatch();
				i++;
			}
			return title+"<br />";
		}
		/// <summary>
		/// ToHtmlEx
		/// </summary>
		/// <param name="AnswerList"></param>
		/// <returns></returns>
		public override string ToHtmlEx(System.Collections.ArrayList AnswerList)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();
			string title = FormatHtmlString(_title);
			Regex re = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);

			Match ma=re.Match(title);
			int i = 0;
			while(ma.Success)
			{
				if( i < AnswerList.Count)
				{
					// The i-th marker is paired with the i-th submitted value and the i-th stored
					// answer. They are compared trimmed and uppercased; a mismatch shows the
					// stored answer in red, and a match shows the submitted text.
					if(AnswerList[i].ToString().Trim().ToUpper() != ((Answer)_answers[i]).Title.Trim().ToUpper() )
					{
						title = ReplaceFirst(title, ma.Groups[0].ToString(),"<input autocomplete=\"off\" style=\"color:red;\" readonly name=\"fill"+_ID+"\" type=\"text\" value=\""+((Answer)_answers[i]).Title.Trim() +"\" class=\"fillblank\">");
					}
					else
					{
						title = ReplaceFirst(title, ma.Groups[0].ToString(),"<input autocomplete=\"off\"  readonly name=\"fill"+_ID+"\" type=\"text\" value=\""+System.Web.HttpUtility.HtmlEncode(AnswerList[i].ToString())+"\" class=\"fillblank\">");
					}
				}
				else
				{
					title = ReplaceFirst(title, ma.Groups[0].ToString(),"<input autocomplete=\"off\" readonly name=\"fill"+_ID+"\" type=\"text\" class=\"fillblank\">");					
				}
				ma=ma.NextMatch();
				i++;
			}
			return title+"<br />";
		}
		/// <summary>
		/// CheckAnswer
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="xml"></param>
		/// <returns></returns>
		public override bool CheckAnswer(Context ctx, Ixrivan.Exam.Application.XmlDoc xml)
		{
			// The posted "fill"+ID value is split on commas, and each raw piece is recorded as an
			// "A" node before trimming. Example: stored "paris","london" and posted "Paris,
			// London" become "paris,london" and "Paris,London", which compare equal ignoring case.
			// A comma typed inside one answer splits it into two.
			string useranswer = Ixrivan.Application.TypeFactoryFacade.GetTypeString().ToObject(ctx.GetValue("fill"+ID)) as string;	
			string[] strs = useranswer.Split(',');
			for(int i=0;i<strs.Length;i++)
			{
				
			xml.CreateXmlNode(xml.CurrentXmlNode,"A","","",strs[i]);
				strs[i] = strs[i].Trim();
			}
			string answer = "";
			for(int i=0;i<this._answers.Count;i++)
			{
				if(i>0){
					answer += ",";
				}
				answer +=((Answer)_answers[i]).Title.Trim();
			}
			if(String.Compare(answer, String.Join(",", strs), true) == 0)
			{
				this.UpdateCurrentRate(true);
				return true;
			}
			else{
				this.UpdateCurrentRate(false);
				return false;
			}
		}

		/// <summary>
		/// Grades the whole string like CheckAnswer for the rate, but returns the number of
		/// positions whose trimmed texts match ignoring case. Example: stored "a","b" with posted
		/// "A,c" returns 1.
		/// </summary>
		public int CheckAnswerEx(Context ctx, Ixrivan.Exam.Application.XmlDoc xml)
		{
			string useranswer = Ixrivan.Application.TypeFactoryFacade.GetTypeString().ToObject(ctx.GetValue("fill"+ID)) as string;	
			string[] strs = useranswer.Split(',');
			for(int i=0;i<strs.Length;i++)
			{
				xml.CreateXmlNode(xml.CurrentXmlNode,"A","","",strs[i]);
				strs[i] = strs[i].Trim();
			}
			string answer = "";
			for(int i=0;i<this._answers.Count;i++)
			{
				if(i>0){
					answer += ",";
				}
				answer +=((Answer)_answers[i]).Title.Trim();
			}
			if(String.Compare(answer, String.Join(",", strs), true) == 0)
			{
				this.UpdateCurrentRate(true);
			}
			else{
				this.UpdateCurrentRate(false);
			}

			int corrects = 0;
			for(int i=0;i<this._answers.Count;i++)
			{
				if(strs[i].ToLower() == ((Answer)_answers[i]).Title.Trim().ToLower() )
				{
					corrects ++;
				}
			}
			return corrects;
		}
		#endregion
	}
}
