/*
 * Multiple-choice question with several correct answers: it renders its answers as checkboxes,
 * grades a submitted set of checked answer IDs and writes edited correct-answer flags back to
 * Exam_answer. Every checkbox carries the name "multi" plus the question ID, and CheckAnswer reads
 * that same key back and splits it on commas. Rendering and grading work from the in-memory
 * _answers list and each answer's IsAnswer flag, so answers must be loaded into the question
 * before these methods run. Grading also records the attempt through UpdateCurrentRate on the base
 * class.
 */
using System;
using System.Collections;
using System.Text;
using Ixrivan.Exam;
using Ixrivan.Exam.Application;
using Ixrivan.Application;
using Ixrivan.DB;

namespace Ixrivan.Exam {

    //多选题
    public class ChoiceMulti : Question {
        /// <summary>
        /// Takes only the table metadata (object name, ordering, columns) of the given question
        /// through QuestionCopy; title, answers and other data are not copied.
        /// </summary>
        public ChoiceMulti(Question question) {
            QuestionCopy(question);
        }

        /// <summary>
        /// Reads the comma-separated "answer" value from the context as string IDs; a missing value
        /// gives an empty list.
        /// </summary>
        private ArrayList GetAnswerList(Context ctx) {
            object param = ctx.GetValue("answer");
            if(param != null && param != (object)"") {
                return new ArrayList(param.ToString().Split(','));
            }
            return new ArrayList();
        }

        /// <summary>
        /// Splits this question's loaded answers into those named in the posted list, which get
        /// flagged correct, and the rest, which get flagged not correct. Example: answers 11, 12
        /// and 13 with "11,13" posted give right = "11,13" and error = "12". Posted IDs not among
        /// _answers are ignored, and an empty post writes nothing at all.
        /// </summary>
        public override void UpdateAnswerData(Context ctx) {
            ArrayList param = GetAnswerList(ctx);
            if(param.Count > 0) {
                string right = "";
                string error = "";
                int j = 0;
                int k = 0;
                foreach(Answer answer in _answers) {
                    if(param.Contains(answer.ID.ToString())) {
                        // j and k count the IDs already written, so a comma goes before every ID
                        // but the first.
                        if(j++ > 0) {
                            right += ",";
                        }
                        right += answer.ID;
                    } else {
                        if(k++ > 0) {
                            error += ",";
                        }
                        error += answer.ID;
                    }
                }
                // Only rows not already flagged are touched; an empty list is blanked out below
                // because "in()" would not be valid SQL.
                string execstr1 = string.Format("update Exam_answer set isanswer=1 where isnull(isanswer,0)=0 and id in({0}) ", right);
                if(right == "") {
                    execstr1 = "";
                }
                // Likewise only rows currently flagged correct are cleared.
                string execstr2 = string.Format("update Exam_answer set isanswer=0 where isanswer=1 and id in({0})", error);
                if(error == "") {
                    execstr2 = "";
                }
                Database db = DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
                // Both statements go in one batch, and the trailing space after the first keeps
                // them apart; either one may be empty.
                db.Execute(execstr1 + execstr2);
            }
        }

        /// <summary>
        /// Returns the correct answers' IDs as answer.ID values rather than strings, unlike the
        /// string lists that the ToHtml overloads and CheckAnswer compare against.
        /// </summary>
        public override ArrayList GetAnswerList() {
            ArrayList param = new ArrayList();
            foreach(Answer answer in _answers) {
                if(answer.IsAnswer) {
                    param.Add(answer.ID);
                }
            }
            return param;
        }

        /// <summary>
        /// The correct answers are checked only when showAnswer is true; otherwise every box is
        /// blank.
        /// </summary>
        public override string ToHtml(bool showAnswer) {
            StringBuilder html = new StringBuilder();
            html.AppendFormat("<span class='question_title'>{0}</span><ul class=\"answerlist\">", FormatHtmlString(_title));
            int j = 1;
            foreach(Answer answer in _answers) {
                string css = "answerlistli";
                // Auto switches to answerlistli1 for titles longer than 20 characters, Vertical
                // always uses it, and any other permutation keeps answerlistli.
                if(_permutation == Permutation.Auto) {
                    if(answer.Title.Length > 20) {
                        css = "answerlistli1";
                    }
                } else if(_permutation == Permutation.Vertical) {
                    css = "answerlistli1";
                }
                string strchecked = "";
                if(showAnswer && answer.IsAnswer) {
                    strchecked = "checked";
                }
                // The id multi{question}_{j} is unique per answer, with j counting from 1, so the
                // label can target it. The shared name multi{question} makes all checked values
                // post under the key that CheckAnswer reads.
                html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"checkbox\" id=\"multi{1}_{5}\" name=\"multi{1}\" value=\"{2}\" {4} />&nbsp;</td><td style=\"padding-top:3px\"><label for=\"multi{1}_{5}\">{3}</label></td></tr></table></li>",
                    css, _ID, answer.ID, FormatHtmlString(answer.Title), strchecked, j++);
            }
            html.Append("</ul>");
            return html.ToString();
        }

        /// <summary>
        /// Checks the boxes whose IDs appear in AnswerList; entries must be strings, because
        /// matching is against answer.ID.ToString().
        /// </summary>
        public override string ToHtml(ArrayList AnswerList) {
            StringBuilder html = new StringBuilder();
            html.AppendFormat("<span class='question_title'>{0}</span><ul class=\"answerlist\">", FormatHtmlString(_title));
            int j = 1;
            foreach(Answer answer in _answers) {
                string css = "answerlistli";
                if(_permutation == Permutation.Auto) {
                    if(answer.Title.Length > 20) {
                        css = "answerlistli1";
                    }
                } else if(_permutation == Permutation.Vertical) {
                    css = "answerlistli1";
                }
                string strchecked = "";
                if(AnswerList.Contains(answer.ID.ToString())) {
                    strchecked = "checked";
                }
                html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"checkbox\" id=\"multi{1}_{5}\" name=\"multi{1}\" value=\"{2}\" {4}/>&nbsp;</td><td style=\"padding-top:3px\"><label for=\"multi{1}_{5}\">{3}</label></td></tr></table></li>",
                    css, _ID, answer.ID, FormatHtmlString(answer.Title), strchecked, j++);
            }
            html.Append("</ul>");
            return html.ToString();
        }

        /// <summary>
        /// Renders a graded review: tmp holds the trimmed string IDs of the correct answers, and
        /// ExamCommon.CompareArrayList chooses between the two branches.
        /// </summary>
        public override string ToHtmlEx(ArrayList AnswerList) {
            StringBuilder html = new StringBuilder();
            int j = 1;
            ArrayList tmp = new ArrayList();
            foreach(Answer answer in _answers) {
                if(answer.IsAnswer) {
                    tmp.Add(answer.ID.ToString().Trim());
                }
            }

            // On a match the user's own choices are checked and the title keeps its normal style.
            if(ExamCommon.CompareArrayList(AnswerList, tmp)) {
                html.AppendFormat("<span class='question_title'>{0}</span><ul class=\"answerlist\">", FormatHtmlString(_title));
                foreach(Answer answer in _answers) {
                    string css = "answerlistli";
                    if(_permutation == Permutation.Auto) {
                        if(answer.Title.Length > 20) {
                            css = "answerlistli1";
                        }
                    } else if(_permutation == Permutation.Vertical) {
                        css = "answerlistli1";
                    }
                    string strchecked = "";
                    if(AnswerList.Contains(answer.ID.ToString())) {
                        strchecked = "checked";
                    }
                    html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"checkbox\" id=\"multi{1}_{5}\" name=\"multi{1}\" value=\"{2}\" {4}/>&nbsp;</td><td style=\"padding-top:3px\"><label for=\"multi{1}_{5}\">{3}</label></td></tr></table></li>",
                        css, _ID, answer.ID, FormatHtmlString(answer.Title), strchecked, j++);
                }
                html.Append("</ul>");
            } else {
                // On a mismatch the title turns red and the correct answers are checked instead of
                // the user's choices.
                html.AppendFormat("<span class='question_title' style=\"color:red;\">{0}</span><ul class=\"answerlist\">", FormatHtmlString(_title));
                foreach(Answer answer in _answers) {
                    string css = "answerlistli";
                    if(_permutation == Permutation.Auto) {
                        if(answer.Title.Length > 20) {
                            css = "answerlistli1";
                        }
                    } else if(_permutation == Permutation.Vertical) {
                        css = "answerlistli1";
                    }
                    html.AppendFormat("<li class=\"{0}\"><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" height=\"20\"><tr><td valign=\"top\"><input type=\"checkbox\" id=\"multi{1}_{5}\" name=\"multi{1}\" value=\"{2}\" {4}/>&nbsp;</td><td style=\"padding-top:3px\"><label for=\"multi{1}_{5}\">{3}</label></td></tr></table></li>",
                        css, _ID, answer.ID, FormatHtmlString(answer.Title), answer.IsAnswer ? "checked" : "", j++);
                }
                html.Append("</ul>");
            }
            return html.ToString();
        }

        /// <summary>
        /// Each posted value is trimmed and also written as an "A" node under xml.CurrentXmlNode.
        /// When nothing is posted, the split yields one empty string, so one empty node is written.
        /// </summary>
        public override bool CheckAnswer(Context ctx, XmlDoc xml) {
            //增加XML
            ArrayList param = new ArrayList();
            string[] strans = (ctx.GetValue("multi" + ID) ?? "").ToString().Split(',');
            foreach(string str in strans) {
                param.Add(str.Trim());
                xml.CreateXmlNode(xml.CurrentXmlNode, "A", "", "", str.Trim());
            }

            ArrayList checks = new ArrayList();
            foreach(Answer answer in _answers) {
                if(answer.IsAnswer) {
                    checks.Add(answer.ID.ToString().Trim());
                }
            }
            // Both outcomes call UpdateCurrentRate, so every grading counts as one more attempt in
            // the question's statistics.
            if(ExamCommon.CompareArrayList(param, checks)) {
                UpdateCurrentRate(true);
                return true;
            } else {
                UpdateCurrentRate(false);
                return false;
            }
        }
    }
}
