using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

/// <summary>
/// Turns the text of a Word file into questions of math_question_lists. The paragraphs come joined with no break, so
/// the questions are found by their marks: each starts with its type in brackets (【单选题】, 【多选题】, 【判断题】,
/// 【填空题】, 【简答题】), then the question, the options A. B. … F. (A、 and A． too), 答案： and, if given, 解析：.
/// </summary>
public class DocImport
{
    static readonly string[] Opts = { "opta", "optb", "optc", "optd", "opte", "optf" };

    /// <summary>Stores every question of the text.</summary>
    public static void ProcessDoc(string text)
    {
        // as Ques_New stores a new question: its default options per row, the first source offered, score 0
        string source = File.ReadAllLines(HttpContext.Current.Server.MapPath("~/app_data/source_cz.txt"))[0];
        foreach (Match m in Regex.Matches(text, @"【([^】]+)】(.*?)(?=【[^】]+】|$)", RegexOptions.Singleline))
        {
            string body = m.Groups[2].Value, answer = "", analyse = "";
            Match a = Regex.Match(body, @"答案[：:](.*?)(?:解析[：:](.*))?$", RegexOptions.Singleline);
            if (a.Success)
            {
                answer = a.Groups[1].Value.Trim();
                analyse = a.Groups[2].Value.Trim();
                body = body.Substring(0, a.Index);
            }
            // the options: A. first, then each next letter after the one before
            List<SqlParameter> ps = new List<SqlParameter>();
            int at = -1;
            List<int> starts = new List<int>();
            for (int i = 0; i < Opts.Length; i++)
            {
                Match o = new Regex("(?<![A-Za-z])" + (char)('A' + i) + "[.．、]").Match(body, at + 1);
                if (!o.Success) break;
                starts.Add(o.Index);
                at = o.Index;
            }
            string cols = "", values = "";
            for (int i = 0; i < starts.Count; i++)
            {
                int from = starts[i] + 2, to = i + 1 < starts.Count ? starts[i + 1] : body.Length;
                cols += "," + Opts[i];
                values += ",@" + Opts[i];
                ps.Add(new SqlParameter("@" + Opts[i], body.Substring(from, to - from).Trim()));
            }
            string question = (starts.Count > 0 ? body.Substring(0, starts[0]) : body).Trim();
            ps.Add(new SqlParameter("@typesname", m.Groups[1].Value.Trim()));
            ps.Add(new SqlParameter("@question", question));
            ps.Add(new SqlParameter("@answer", answer));
            ps.Add(new SqlParameter("@analyse", analyse));
            ps.Add(new SqlParameter("@col", "2"));
            ps.Add(new SqlParameter("@source", source));
            DBHelper.Instance.ExeNonquery("insert into math_question_lists (typesname,question,answer,analyse,col,source,score" + cols + ") values (@typesname,@question,@answer,@analyse,@col,@source,0" + values + ")", ps.ToArray());

        }

    }
}
