/*
 * Open question answered in a textarea. The [answer] markers in its title hold a reference answer
 * and are stripped before display. ToHtml(bool) gives an empty textarea named "subject"+ID,
 * ToHtml(list) shows the submitted text read-only with a score box, and ToHtmlEx shows it beside
 * the reference answer in red. CheckAnswer only records the posted text and returns true without
 * touching the rate.
 */
using System;
using System.Text.RegularExpressions;

namespace Ixrivan.Exam
{
	/// <summary>
	/// Subject
	/// </summary>
	public class Subject : Question
	{
		/// <summary>
		/// Used only as the third part of element ids: category 2, course 5 and index 3 give
		/// "subject2_5_3".
		/// </summary>
		public int index;
		public Subject(Question question)
		{
			this.QuestionCopy(question);
		}
		#region Overrided Function

		public override string ToHtml(bool showAnswer)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();
		    string title = FormatHtmlString(_title);
			Regex re = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);

			Match ma=re.Match(title);
			int i = 0;
			// Every marker is removed; the loop walks the matches of the original string.
			while(ma.Success)
			{
				
				title = title.Replace(ma.Groups[0].ToString(),"");

				ma=ma.NextMatch();
				i++;
			}

		
		
			html.Append("<div><div style=\"padding-left:15px;\">");
			// The name carries ID so that CheckAnswer can read "subject"+ID back, while the id
			// combines category, course and index.
			html.AppendFormat("<textarea id=\"subject{0}_{1}_{2}\" name=\"subject{3}\" style=\"width:450px;height:100px\" onpaste=\"return false\"></textarea>",_categoryID,_courseID,index,ID);
			html.Append("</div></div>");
			return title +"<br />"+html.ToString();
		}

		/// <summary>
		/// CheckAnswer
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="xml"></param>
		/// <returns></returns>
		public override bool CheckAnswer(Context ctx, Ixrivan.Exam.Application.XmlDoc xml)
		{
			// The text is stored as an "A" node and the answer always counts as accepted.
			string useranswer = Ixrivan.Application.TypeFactoryFacade.GetTypeString().ToObject(ctx.GetValue("subject"+ID)) as string;	
			xml.CreateXmlNode(xml.CurrentXmlNode,"A","","",useranswer);
			return true;
		}

		public override string ToHtml(System.Collections.ArrayList answer)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();
			string title = FormatHtmlString(_title);
			Regex re = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);

			Match ma=re.Match(title);
			int i = 0;
			while(ma.Success)
			{
				
				title = title.Replace(ma.Groups[0].ToString(),"");
				string answer2 = ma.Groups[2].ToString();
				ma=ma.NextMatch();
				i++;
			}

				html.Append("<div><div style=\"padding-left:15px;\">");
				// answer[0] is the submitted text, HTML-encoded, so the list needs at least one
				// entry. answer[1], when present, prefills the "subjectscore"+ID box; otherwise
				// the box starts empty.
				html.AppendFormat("<textarea id=\"subject{0}_{1}_{2}\" name=\"subject{3}\" style=\"width:450px;height:100px\" readonly=\"true\" >{4}</textarea>",_categoryID,_courseID,index,ID,System.Web.HttpUtility.HtmlEncode(answer[0].ToString()));
				
			if(answer.Count >= 2)
			{

				html.AppendFormat("<br />得分：<input id=\"subjectscore{0}_{1}_{2}\" name=\"subjectscore{3}\" style=\"width:100px;height:18px;\" value=\"{4}\"></input>(请按照权重进行打分)",_categoryID,_courseID,index,ID,System.Web.HttpUtility.HtmlEncode(answer[1].ToString()));
			}else{

				html.AppendFormat("<br />得分：<input id=\"subjectscore{0}_{1}_{2}\" name=\"subjectscore{3}\" style=\"width:100px;height:18px;\" value=\"\"></input>(请按照权重进行打分)",_categoryID,_courseID,index,ID);
			}
				
				html.Append("</div></div>");

		
			return title +"<br />"+html.ToString();
		}

		public override string ToHtmlEx(System.Collections.ArrayList answer)
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();
			string title = FormatHtmlString(_title);
			string answer2 = "";
			Regex re = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);

			Match ma=re.Match(title);
			int i = 0;
			while(ma.Success)
			{
				
				title = title.Replace(ma.Groups[0].ToString(),"");
				answer2 = ma.Groups[2].ToString();
				ma=ma.NextMatch();
				i++;
			}
			// With several markers answer2 holds the last one's content. Only the exact forms
			// "<BR>" and "<br>" are removed before it goes into the reference textarea.
			answer2 = answer2.Replace("<BR>","").Replace("<br>","");
			
			html.Append("<div><div style=\"padding-left:15px;\">");
			html.AppendFormat("<textarea id=\"subject{0}_{1}_{2}\" name=\"subject{3}\" style=\"width:450px;height:100px\" readonly=\"true\" >{4}</textarea>参考答案<textarea id=\"s88\" name=\"s88\" style=\"width:450px;height:100px;color:red;\" readonly=\"true\" >{5}</textarea>",_categoryID,_courseID,index,ID,System.Web.HttpUtility.HtmlEncode(answer[0].ToString()),answer2);
				html.Append("</div></div>");

		
			return title +"<br />"+html.ToString();
		}
		#endregion
	}
}
