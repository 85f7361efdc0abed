/*
 * True/false question whose correct answer is the IsAnswer flag of the first stored Answer row.
 * UpdateAnswerData converts the context's "answer" value to bool, replaces the question's
 * Exam_answer rows with one row holding it and clears the cache entry. The renderers build two
 * radios named "tof"+ID with values "True" and "False", checked from the stored answer, a
 * submitted list or, in ToHtmlEx, whichever the match decides. CheckAnswer reads the posted
 * "tof"+ID value, records it and grades it against the first stored answer.
 */
namespace Ixrivan.Exam
{
	/// <summary>
	/// TrueOrFalse
	/// </summary>
	public class TrueOrFalse : Question
	{
		public TrueOrFalse(Question question)
		{
			this.QuestionCopy(question);
		}

		#region Private Function
		/// <summary>
		/// GetAnswerList
		/// </summary>
		/// <param name="ctx"></param>
		/// <returns></returns>
		private System.Collections.ArrayList GetAnswerList(Context ctx)
		{
			object data = ctx.GetValue("answer");
			System.Collections.ArrayList answer = new System.Collections.ArrayList();
			// Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException
			// for other text. A missing or empty value gives an empty list.
			if(data!=null && data.ToString()!="")
			{
				answer.Add(System.Convert.ToBoolean(ctx.GetValue("answer")));
			}
			return answer;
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
			if(aryanswer.Count > 0)
			{
				// One batch deletes the old rows and inserts a single row, with @1 set to the
				// question ID and @2 to the bool.
				string sql = "delete from Exam_answer where questionID="+_ID;
				System.Collections.ArrayList parameters = new System.Collections.ArrayList();
				sql += " insert into Exam_answer(questionID,isanswer) values(@1,@2)";
				parameters.Add(_ID);
				parameters.Add((bool)aryanswer[0]);
				Ixrivan.DB.Database database = Ixrivan.Application.DatabaseFactory.GetDatabase(Ixrivan.Application.DatabaseFactory.MainHRID );
				database.Execute(sql,parameters);
				//清除数据
				Ixrivan.Exam.Application.SystemCache cache =	Ixrivan.Exam.Application.SystemCache.GetCache();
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
			// One flag per stored row; only the first one drives the rendering and grading here.
			foreach(Answer answer in _answers)
			{
				list.Add(answer.IsAnswer);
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
			string ruerchecked = "", falsechecked = "";
			// Without showAnswer, or with no stored answer, neither radio is checked.
			if(showAnswer && _answers.Count>0)
			{
				if(((Answer)_answers[0]).IsAnswer)
				{
					ruerchecked = "checked";
				}
				else
				{
					falsechecked = "checked";
				}
			}
			// The "True"/"False" radio values are exactly what Convert.ToBoolean parses back in
			// CheckAnswer.
			html.AppendFormat("<span class=\"question_title\">{0}</span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_1\">对</label><input type=\"radio\" id=\"tof{1}_1\" name=\"tof{1}\" value=\"True\" {2} /></span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_2\">错</label><input type=\"radio\" id=\"tof{1}_2\" name=\"tof{1}\" value=\"False\" {3} /></span>",this.FormatHtmlString(this._title),_ID,ruerchecked,falsechecked);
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
			string ruerchecked = "", falsechecked = "";
			// A missing or empty first entry leaves both radios unchecked.
			if(AnswerList.Count>0 && AnswerList[0].ToString()!="")
			{
				if(System.Convert.ToBoolean(AnswerList[0]))
				{
					ruerchecked = "checked";
				}
				else
				{
					falsechecked = "checked";
				}
			}
			html.AppendFormat("<span class=\"question_title\">{0}</span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_1\">对</label><input type=\"radio\" id=\"tof{1}_1\" name=\"tof{1}\" value=\"True\" {2} /></span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_2\">错</label><input type=\"radio\" name=\"tof{1}\" id=\"tof{1}_2\" value=\"False\" {3} /></span>",this.FormatHtmlString(this._title),_ID,ruerchecked,falsechecked);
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
			string ruerchecked = "", falsechecked = "";
			// If the submitted value equals the stored one, the title is plain and the submitted
			// choice is checked. Otherwise the title is red and the stored correct choice is
			// checked.
			if(AnswerList.Count>0 && AnswerList[0].ToString()!="" && _answers.Count > 0)
			{
				if(((Answer)_answers[0]).IsAnswer == System.Convert.ToBoolean(AnswerList[0]))
				{
				if(System.Convert.ToBoolean(AnswerList[0]))
				{
					ruerchecked = "checked";
				}
				else
				{
					falsechecked = "checked";
				}
			html.AppendFormat("<span class=\"question_title\">{0}</span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_1\">对</label><input type=\"radio\" id=\"tof{1}_1\" name=\"tof{1}\" value=\"True\" {2} /></span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_2\">错</label><input type=\"radio\" name=\"tof{1}\" id=\"tof{1}_2\" value=\"False\" {3} /></span>",this.FormatHtmlString(this._title),_ID,ruerchecked,falsechecked);
				}
				else
				{
				if(((Answer)_answers[0]).IsAnswer)
				{
					ruerchecked = "checked";
				}
				else
				{
					falsechecked = "checked";
				}
			html.AppendFormat("<span class=\"question_title\" style=\"color:red;\">{0}</span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_1\">对</label><input type=\"radio\" id=\"tof{1}_1\" name=\"tof{1}\" value=\"True\" {2} /></span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_2\">错</label><input type=\"radio\" name=\"tof{1}\" id=\"tof{1}_2\" value=\"False\" {3} /></span>",this.FormatHtmlString(this._title),_ID,ruerchecked,falsechecked);
				}	
			
			}
			// An empty builder means there was no usable submission or no stored answer. The title
			// is still red, and the stored choice is checked when one exists; for example, an
			// empty list with stored true checks 对.
			if(html.Length == 0)
			{
				if(_answers.Count > 0)
				{
					if(((Answer)_answers[0]).IsAnswer)
					{
						ruerchecked = "checked";
					}
					else
					{
						falsechecked = "checked";
					}
				}
			html.AppendFormat("<span class=\"question_title\" style=\"color:red;\">{0}</span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_1\">对</label><input type=\"radio\" id=\"tof{1}_1\" name=\"tof{1}\" value=\"True\" {2} /></span><span style=\"padding-left:20px\" class=\"answer\"><label for=\"tof{1}_2\">错</label><input type=\"radio\" name=\"tof{1}\" id=\"tof{1}_2\" value=\"False\" {3} /></span>",this.FormatHtmlString(this._title),_ID,ruerchecked,falsechecked);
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
			// A missing or empty value records an empty "A" node and grades false. Otherwise the
			// parsed bool is recorded as "True" or "False" and must equal the first stored flag;
			// with no stored answer it grades false.
			object data = ctx.GetValue("tof"+ID);
			if(data!=null && data.ToString()!="")
			{
				bool answerObj = System.Convert.ToBoolean(data);
				xml.CreateXmlNode(xml.CurrentXmlNode,"A","","",answerObj.ToString());
				if(_answers.Count > 0)
				{
					if(((Answer)_answers[0]).IsAnswer == answerObj)
					{
						this.UpdateCurrentRate(true);
						return true;
					}
				}
			}
			else
			{
				xml.CreateXmlNode(xml.CurrentXmlNode,"A","","","");
			}
			this.UpdateCurrentRate(false);
			return false;
		}
		#endregion
	}
}
