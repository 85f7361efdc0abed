/*
 * Reads and writes exam questions and question types in a SQL Server database through SqlHelper,
 * and also holds the classes that carry their values, a Crystal Reports wrapper and two string
 * filters. Every query method reads the "conn_Default" app setting and runs one command of its
 * own, so no connection or other state is shared between calls. QuestionDAL fills QuestionInfo
 * objects from Question rows, either single rows or randomly ordered sets built by GetSqlText, and
 * GetQByIDsAndType and GetAnswerCountById build on GetQuestionInfoById. QuestionTypeDAL reads and
 * maintains the type table as QuestionType objects. StripHTML, ReplaceBadChar and StringCheck are
 * standalone string routines.
 */
using System;
using Microsoft.ApplicationBlocks.Data;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
namespace Exam.Modules.DAL
{
    #region 试题类
    /// <summary>
    /// 试题类
    /// </summary>
    public class QuestionDAL
    {
        public QuestionDAL()
        {
        }

        #region Html格式化
        /// <summary>
        /// Turns an HTML fragment into plain text in a fixed order: flatten whitespace, drop head,
        /// script and style blocks, turn layout tags into tabs and \r breaks, strip every other
        /// tag, decode a few entities, then squeeze runs of breaks and tabs. Each stage relies on
        /// the one before it. For example, tags must be mapped to breaks before the catch-all tag
        /// removal, or the breaks would be lost.
        /// </summary>
        public string StripHTML(String source)
        {
            // The whole pipeline is inside one try. A null source makes the first Replace throw,
            // and that, like any regex failure, returns "" rather than an exception. Callers get
            // the same "" back for empty input.
            try
            {
                String result;
                // Remove HTML Development formatting
                // Replace line breaks with space
                // because browsers inserts space
                result = source.Replace("\r", " ");
                // Replace line breaks with space
                // because browsers inserts space
                result = result.Replace("\n", " ");
                // Remove step-formatting
                result = result.Replace("\t", string.Empty);
                // Remove repeating spaces because browsers ignore them
                result = System.Text.RegularExpressions.Regex.Replace(result,
                                                                      @"( )+", " ");

                // Remove the header (prepare first by clearing attributes)
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*head([^>])*>", "<head>",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // The closing tag gets the same treatment, so "< / head >" becomes "</head>". With
                // both tags in a fixed form, the literal pattern in the next step can find the
                // pair.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"(<( )*(/)( )*head( )*>)", "</head>",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Removes the head block together with its content. \r and \n were already turned
                // into spaces, and '.' doesn't match \n, so this pattern can now span what were
                // separate source lines.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(<head>).*(</head>)", string.Empty,
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // remove all scripts (prepare first by clearing attributes)
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*script([^>])*>", "<script>",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Normalizes the closing script tag in the same way as the head tags, so the next
                // step's literal pattern matches.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"(<( )*(/)( )*script( )*>)", "</script>",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Drops each script block and its code, so script text never appears in the
                // plain-text result.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(<script>).*(</script>)", string.Empty,
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // remove all styles (prepare first by clearing attributes)
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*style([^>])*>", "<style>",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Normalizes the closing style tag as for head and script.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"(<( )*(/)( )*style( )*>)", "</style>",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Removes style blocks with their CSS, which would otherwise survive as plain text
                // once the tags are stripped.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(<style>).*(</style>)", string.Empty,
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // insert tabs in spaces of <td> tags
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*td([^>])*>", "\t",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // insert line breaks in places of <BR> and <LI> tags
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*br( )*>", "\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Like the <br> step, this allows spaces inside the brackets but no attributes.
                // Each match becomes a single \r.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*li( )*>", "\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // insert line paragraphs (double line breaks) in place
                // if <P>, <DIV> and <TR> tags
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*div([^>])*>", "\r\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Table rows start a paragraph and cells (mapped above) become tabs. For example,
                // "<tr><td>a</td><td>b</td></tr>" becomes "\r\r\ta\tb" after the generic tag
                // removal below, because the closing tags don't match the cell pattern.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*tr([^>])*>", "\r\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Paragraph tags become a double break, as div and tr do.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<( )*p([^>])*>", "\r\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Remove remaining tags like <a>, links, images,
                // comments etc - anything thats enclosed inside < >
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"<[^>]*>", string.Empty,
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // replace special characters:
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&nbsp;", " ",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // The bullet entity becomes " * " with spaces on both sides, so a list item keeps
                // a visible marker after the tags are gone.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&bull;", " * ",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // This runs after all tags were stripped, so the "<" it produces stays in the
                // output as text.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&lsaquo;", "<",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // This is the counterpart of the previous step and also yields a literal ">" in
                // the result.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&rsaquo;", ">",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Symbol entities become ASCII words in parentheses so the text stays readable
                // without HTML rendering.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&trade;", "(tm)",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // This is decoded to a plain slash.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&frasl;", "/",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // &lt; and &gt; are decoded after tag removal, so escaped markup such as
                // "&lt;b&gt;" ends up as the text "<b>" rather than being removed.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&lt;", "<",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Decoded last of the pair, with the same effect as the step above.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&gt;", ">",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&copy;", "(c)",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Any entity not listed here is removed by the catch-all that follows, which drops
                // & plus 2 to 6 characters plus ;. For example "&eacute;" is removed rather than
                // decoded.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&reg;", "(r)",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Remove all others
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         @"&(.{2,6});", string.Empty,
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // make line breaking consistent
                result = result.Replace("\n", "\r");

                // Remove extra line breaks and tabs:
                // replace over 2 breaks with 2 and over 4 tabs with 4.
                // Prepare first to remove any whitespaces in between
                // the escaped characters and remove redundant tabs in between line breaks
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(\r)( )+(\r)", "\r\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Collapses spaces between two tabs. For example, "\t   \t" becomes "\t\t", so the
                // tab-run squeeze below sees the tabs as adjacent.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(\t)( )+(\t)", "\t\t",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Drops spaces between a tab and a following line break.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(\t)( )+(\r)", "\t\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Drops spaces between a line break and a following tab.
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(\r)( )+(\t)", "\r\t",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Drops a line made only of tabs: "\r\t\t\r" becomes "\r\r".
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(\r)(\t)+(\r)", "\r\r",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Any run of tabs at the start of a line shrinks to one. For example, "\r\t\t\tx"
                // becomes "\r\tx".
                result = System.Text.RegularExpressions.Regex.Replace(result,
                         "(\r)(\t)+", "\r\t",
                         System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Remove multiple tabs following a line break with just one tab
                string breaks = "\r\r\r";
                // The tab pattern starts at five, so runs of five or more tabs are cut to four,
                // while the break pattern starts at three and cuts to two.
                string tabs = "\t\t\t\t\t";
                // result.Length is read again on every pass as the string shrinks. The loop bound
                // only makes sure enough pattern lengths are tried.
                for (int index = 0; index < result.Length; index++)
                {
                    // On the first pass "a\r\r\rb" becomes "a\r\rb". On later passes the pattern
                    // is one character longer.
                    result = result.Replace(breaks, "\r\r");
                    result = result.Replace(tabs, "\t\t\t\t");
                    // Lengthens both patterns by one for the next pass, so each pass targets a
                    // longer run than the last.
                    breaks = breaks + "\r";
                    tabs = tabs + "\t";
                }

                // Thats it.
                return result;
            }
            catch
            {
                // This is reached for a null source or a failing regex.
                return "";
            }
        } 
        #endregion

        /// <summary>
        /// 判断该题型下是否已有试题
        /// </summary>
        public bool QuestionCountByType(string typeid)
        {
            // Counts the Question rows with this Type_Id. The parameterized text keeps typeid as a
            // value, not SQL.
            string sqlstr = "select count(*) from Question where Type_Id=@typeid";
            // A null typeid is sent as "". ExecuteScalar returns the count, which Convert.ToInt32
            // turns into an int.
            int i = Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr, new SqlParameter("@typeid", typeid ?? "")));
            // True means at least one question still uses this type. For example, a count of 3
            // gives true and 0 gives false.
            if (i > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
 
        }
        #region 根据ID获取试题
        /// <summary>
        /// 根据ID获取试题信息
        /// </summary>
        /// <param name="Question_id">试题ID</param>
        /// <returns>试题信息集</returns>
        public ArrayList GetQuestionInfo(string Question_id)
        {
            // The list holds at most one QuestionInfo. It is empty when no Question row has this
            // id.
            ArrayList list = new ArrayList();
            string a = "select * from Question where Question_Id=@Question_Id";
            // Uses a parameter for the id. A null id is sent as "".
            SqlDataReader sd = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, a, new SqlParameter("@Question_Id", Question_id ?? ""));
            try
            {
            // Only the first row is read. Any further rows with the same id are ignored.
            if (sd.HasRows)
            {
                QuestionInfo result = new QuestionInfo();
                sd.Read();
                // A NULL column reads as "" through ToString, and Convert.ToInt32("") throws
                // FormatException. That exception leaves the method after the finally below closes
                // the reader.
                result.Question_Id = Convert.ToInt32(sd["Question_Id"].ToString());
                result.Answer = sd["Answer"].ToString();
                result.AnswerA = sd["AnswerA"].ToString();
                result.AnswerB = sd["AnswerB"].ToString();
                result.AnswerC = sd["AnswerC"].ToString();
                result.AnswerD = sd["AnswerD"].ToString();
                result.AnswerE = sd["AnswerE"].ToString();
                result.AnswerF = sd["AnswerF"].ToString();
                result.AnswerG = sd["AnswerG"].ToString();
                result.AnswerH = sd["AnswerH"].ToString();
                result.AnswerI = sd["AnswerI"].ToString();
                result.AnswerJ = sd["AnswerJ"].ToString();
                result.AnswerK = sd["AnswerK"].ToString();
                result.AnswerO = sd["AnswerO"].ToString();
                result.Content = sd["Content"].ToString();
                result.ExamTest_Id = sd["ExamTest_Id"].ToString();
                // Score, Subject_Id and Type_Id go through ToInt16, so a stored value outside
                // -32768..32767 throws OverflowException, although the properties are int.
                result.Score = Convert.ToInt16(sd["Score"].ToString());
                result.SelA = sd["SelA"].ToString();
                result.SelB = sd["SelB"].ToString();
                result.SelC = sd["SelC"].ToString();
                result.SelD = sd["SelD"].ToString();
                result.SelE = sd["SelE"].ToString();
                result.SelF = sd["SelF"].ToString();
                result.SelG = sd["SelG"].ToString();
                result.SelH = sd["SelH"].ToString();
                result.SelI = sd["SelI"].ToString();
                result.SelJ = sd["SelJ"].ToString();
                result.SelK = sd["SelK"].ToString();
                result.SelO = sd["SelO"].ToString();
                result.Subject_Id = Convert.ToInt16(sd["Subject_Id"].ToString());
                result.Type_Id = Convert.ToInt16(sd["Type_Id"].ToString());
                list.Add(result);
            }
            }
            finally
            {
            // The reader is closed in finally, so it is released on both the normal path and the
            // throwing path.
            sd.Close();
            }
            return list;
        }
        #endregion
        #region 获取所有试题
        /// <summary>
        /// 获取所有试题
        /// </summary>
        /// <param name="Subject_id">科目ID</param>
        /// <returns>试题信息集</returns>
        public ArrayList GetQuestion(int Subject_id, int type_id)
        {
            // Collects every matching question in the random order chosen by the SQL.
            ArrayList list = new ArrayList();
            // Uses the two-argument GetSqlText. A Subject_id or type_id of 0 or less adds no
            // filter, so GetQuestion(0, 0) returns every question with a matching type and subject
            // row.
            string strsql = this.GetSqlText(Subject_id, type_id);
            SqlDataReader sd = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, strsql);
            try
            {
            // Reads all rows. Unlike GetCountQuestion, there is no TOP limit.
            while (sd.Read())
            {
                QuestionInfo qi = new QuestionInfo();
                qi.Question_Id = Convert.ToInt32(sd["Question_Id"].ToString());
                qi.Type_Id = Convert.ToInt16(sd["Type_Id"].ToString());
                // typename and Subname exist only as aliases in the joined query from GetSqlText.
                // The "select *" readers in this class don't fill them.
                qi.typename = sd["typename"].ToString();
                qi.Subject_Id = Convert.ToInt16(sd["Subject_Id"].ToString());
                qi.Subname = sd["Subname"].ToString();
                qi.Score = Convert.ToInt16(sd["Score"].ToString());
                qi.ExamTest_Id = sd["ExamTest_Id"].ToString();
                qi.Answer = sd["Answer"].ToString();
                // Only answers and selections A to D are copied. E to O stay null on these
                // objects, and GetQuestionInfoById is the reader that fills all of them.
                qi.AnswerA = sd["AnswerA"].ToString();
                qi.AnswerB = sd["AnswerB"].ToString();
                qi.AnswerC = sd["AnswerC"].ToString();
                qi.AnswerD = sd["AnswerD"].ToString();
                qi.SelA = sd["SelA"].ToString();
                qi.SelB = sd["SelB"].ToString();
                qi.SelC = sd["SelC"].ToString();
                qi.SelD = sd["SelD"].ToString();
                qi.Content = sd["Content"].ToString();
                list.Add(qi);
            }
            }
            finally
            {
                sd.Close();
            }
            return list;
        }
        #endregion
        #region 随机获取制定个数试题
        /// <summary>
        /// 随机获取制定个数试题
        /// </summary>
        /// <param name="Subject_id">科目ID</param>
        ///  <param name="count">试题数量</param>
        /// <returns>试题信息集</returns>
        public ArrayList GetCountQuestion(int Subject_id, int type_id, int count,ref int judge)
        {
            // Counts rows actually read. Afterwards it is compared with count to report a short
            // result through judge.
            int countTemp = 0;
            ArrayList list = new ArrayList();            
            // The TOP count in the generated SQL, not the loop below, caps how many rows come
            // back.
            string strsql = this.GetSqlText(Subject_id, type_id, count);
            SqlDataReader sd = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, strsql);
            try
            {
            // judge = 1 marks an empty result. It is set before reading because HasRows is known
            // once the reader opens.
            if (!sd.HasRows)
            {
                judge = 1;
            }            
            // countTemp is still 0 here, so the loop runs whenever count is above 0. For a count
            // of 0 nothing is read.
            if (countTemp < count)
            {
                while (sd.Read())
                {
                    QuestionInfo qi = new QuestionInfo();
                    qi.Question_Id = Convert.ToInt32(sd["Question_Id"].ToString());
                    qi.Type_Id = Convert.ToInt16(sd["Type_Id"].ToString());
                    qi.typename = sd["typename"].ToString();
                    qi.Subject_Id = Convert.ToInt16(sd["Subject_Id"].ToString());
                    qi.Subname = sd["Subname"].ToString();
                    qi.Score = Convert.ToInt16(sd["Score"].ToString());
                    qi.ExamTest_Id = sd["ExamTest_Id"].ToString();
                    qi.Answer = sd["Answer"].ToString();
                    qi.AnswerA = sd["AnswerA"].ToString();
                    qi.AnswerB = sd["AnswerB"].ToString();
                    qi.AnswerC = sd["AnswerC"].ToString();
                    qi.AnswerD = sd["AnswerD"].ToString();
                    qi.SelA = sd["SelA"].ToString();
                    qi.SelB = sd["SelB"].ToString();
                    qi.SelC = sd["SelC"].ToString();
                    qi.SelD = sd["SelD"].ToString();
                    qi.Content = sd["Content"].ToString();
                    list.Add(qi);
                    countTemp++;
                }
            }
            // judge = 2 marks fewer rows than asked for. For example, count 10 with 4 matches
            // gives 4 items and judge 2. With no rows and count 10, the earlier 1 is replaced by
            // 2. When all rows come back, judge keeps the value the caller passed in.
            if (countTemp < count)
            {
                judge = 2;              
            }
            }
            finally
            {
                sd.Close();
            }
            return list;
        }



        #endregion
        #region 生成SQL时随机获取试题

        /// <summary>
        /// 获取SQL语句
        /// </summary>
        /// <param name="Subject_id">科目ID</param>
        /// <returns>SQL语句</returns>
        public string GetSqlText(int Subject_id, int type_id)
        {
            // Joins Question with type and Subject so each row also carries the type name and
            // subject name under the aliases typename and subname.
            string a = "select Question.*,type.name as typename,Subject.name as subname " 
                + "from Question,type,Subject where  Question.Subject_id=Subject.Subject_id and Question.type_id=type.type_id";
            if (Subject_id > 0)
            {
                // The int is written into the text as a quoted literal. For example, Subject_id 3
                // and type_id 0 add only " and Question.Subject_id='3'" before the ordering.
                a = a + " and Question.Subject_id='" + Subject_id + "'";
            }
            if (type_id > 0)
            {
                a = a + " and Question.type_id='" + type_id + "'";
            }
            // SQL Server's newid() gives every row a new random key, so each call returns a
            // different order.
            a = a + " order by newid()";
            return a;
        }
        /// <summary>
        /// 随机获取制定个数试题
        /// </summary>
        /// <param name="Subject_id">科目ID</param>
        ///  <param name="count">试题数量</param>
        /// <returns>SQL语句</returns>
        public string GetSqlText(int Subject_id, int type_id, int count)
        {
            // count is written straight after "top", so count 10 gives "select top 10 Question.*,
            // ..."; the filters and random ordering then follow the same rules as the two-argument
            // version.
            string a = "select top " + count + " Question.*,type.name as typename,Subject.name as subname from Question,type,Subject where  Question.Subject_id=Subject.Subject_id and Question.type_id=type.type_id";
            if (Subject_id > 0)
            {
                a = a + " and Question.Subject_id='" + Subject_id + "'";
            }
            if (type_id > 0)
            {
                a = a + " and Question.type_id='" + type_id + "'";
            }
            a = a + " order by newid()";
            return a;
        }

        #endregion

        #region 根据试题id和类型返回试题的信息
        ///根据试题id和类型返回试题的信息
        /// <summary>
        /// 根据试题id和类型返回试题的信息
        /// </summary>
        /// <param name="ids">arraylist对象 包含QuestioinInfo对象</param>
        /// <param name="type"></param>
        /// <returns>arraylist对象 包含QuestioinInfo对象</returns>
        public ArrayList GetQByIDsAndType(ArrayList ids, string type)
        {
            // Collects, in input order, full QuestionInfo objects whose stored type matches type.
            ArrayList alQ = new ArrayList();
            // Every item in ids must be a QuestionInfo, because the cast below throws
            // InvalidCastException otherwise. Only Question_Id is used from each item.
            for (int i = 0; i < ids.Count; i++)
            {
                // Runs one scalar query per item to read its current type_id from the database,
                // not from the passed object.
                string sqlstrs = "select type_id from Question where Question_id='"
                    + ((QuestionInfo)ids[i]).Question_Id.ToString() + "'";
                // Convert.ToString turns a missing row (null) into "", which matches only an empty
                // type string.
                string ty = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstrs));
                // This is an exact string comparison. Type "3" matches a stored type_id of 3, but
                // " 3" does not.
                if (ty == type)
                {
                    // Each match costs a second query, which loads the complete row with answers
                    // and selections E to O.
                    QuestionInfo temp = GetQuestionInfoById(((QuestionInfo)ids[i]).Question_Id.ToString());
                    alQ.Add(temp);
                }
            }
            return alQ;
        }
        #endregion
        #region 根据试题ID获取试题
        /// <summary>
        /// 根据ID获取试题信息
        /// </summary>
        /// <param name="Question_id">试题ID</param>
        /// <returns>试题信息</returns>
        public QuestionInfo GetQuestionInfoById(string Question_id)
        {
            // A new object is always returned. When no row matches, Question_Id, Score and the
            // other ints stay 0 and all strings stay null.
            QuestionInfo question = new QuestionInfo();
            string a = "select * from Question where Question_Id=@Question_Id";
            SqlDataReader sd = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, a, new SqlParameter("@Question_Id", Question_id ?? ""));
            try
            {
            // Reads only the first matching row. Other rows with the same id are ignored.
            if (sd.HasRows)
            {
                sd.Read();
                // ToInt32 accepts the full int range of question ids on this path.
                question.Question_Id = Convert.ToInt32(sd["Question_Id"].ToString());
                question.Answer = sd["Answer"].ToString();
                question.AnswerA = sd["AnswerA"].ToString();
                question.AnswerB = sd["AnswerB"].ToString();
                question.AnswerC = sd["AnswerC"].ToString();
                question.AnswerD = sd["AnswerD"].ToString();
                question.AnswerE = sd["AnswerE"].ToString();
                question.AnswerF = sd["AnswerF"].ToString();
                question.AnswerG = sd["AnswerG"].ToString();
                question.AnswerH = sd["AnswerH"].ToString();
                question.AnswerI = sd["AnswerI"].ToString();
                question.AnswerJ = sd["AnswerJ"].ToString();
                question.AnswerK = sd["AnswerK"].ToString();
                question.AnswerO = sd["AnswerO"].ToString();
                question.Content = sd["Content"].ToString();
                question.ExamTest_Id = sd["ExamTest_Id"].ToString();
                // This goes through ToInt16 like Subject_Id and Type_Id below, with the same
                // -32768..32767 range.
                question.Score = Convert.ToInt16(sd["Score"].ToString());
                question.SelA = sd["SelA"].ToString();
                question.SelB = sd["SelB"].ToString();
                question.SelC = sd["SelC"].ToString();
                question.SelD = sd["SelD"].ToString();
                question.SelE = sd["SelE"].ToString();
                question.SelF = sd["SelF"].ToString();
                question.SelG = sd["SelG"].ToString();
                question.SelH = sd["SelH"].ToString();
                question.SelI = sd["SelI"].ToString();
                question.SelJ = sd["SelJ"].ToString();
                question.SelK = sd["SelK"].ToString();
                question.SelO = sd["SelO"].ToString();
                question.Subject_Id = Convert.ToInt16(sd["Subject_Id"].ToString());
                question.Type_Id = Convert.ToInt16(sd["Type_Id"].ToString());
            }
            }
            finally
            {
            // Closes the reader on both paths, as the other readers in this class do.
            sd.Close();
            }
            return question;
        }
        #endregion
        #region 获得当前试题的选项个数
        /// <summary>
        /// 计算一道试题的选项个数
        /// </summary>
        /// <param name="QId">试题Id</param>
        /// <returns>试题选项个数</returns>
        public int GetAnswerCountById(string QId)
        {
            // Loads the full row so that selections C to O are present.
            QuestionInfo question = this.GetQuestionInfoById(QId);
            // Options A and B are always counted. Each non-empty selection from C to O adds one,
            // so the result runs from 2 to 12.
            int result = 2;
            // string.Empty and "" are the same value, so all ten checks test the same condition.
            // For example, SelC and SelD filled with E to O empty gives 4.
            if (question.SelC != string.Empty)
                result++;
            if (question.SelD != string.Empty)
                result++;
            if (question.SelE != string.Empty)
                result++;
            if (question.SelF != "")
                result++;
            if (question.SelG != "")
                result++;
            if (question.SelH != "")
                result++;
            if (question.SelI != "")
                result++;
            if (question.SelJ != "")
                result++;
            if (question.SelK != "")
                result++;
            if (question.SelO != "")
                result++;

            // When the id has no row, every Sel field is null, which also differs from "", so the
            // result is 12. A NULL column read from the database is "" and is not counted.
            return result;

        }
        #endregion

        #region 根据typeId查询basictype
        /// <summary>
        /// 根据typeId查询basictype
        /// </summary>
        public string GetBasictypeByTypeId(string typeId)
        {
            // Returns the stored basic-type code as text. A missing row or a NULL column becomes
            // "" through Convert.ToString.
            string sqlstr = "select basictype from type where type_id=@typeId";
            return Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr, new SqlParameter("@typeId", typeId ?? "")));
        }
        #endregion

        #region 根据试题ID判断该试题是否已被应用
        /// <summary>
        /// True when at least one PaperQuestion row refers to this question.
        /// </summary>
        public bool GetPaperByQid(string Question_id)
        {           
            // Counts the references in PaperQuestion. A null id is sent as "".
            string sqlstr = "select Count(*) from PaperQuestion where Question_id=@Question_id";
            int i = Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr, new SqlParameter("@Question_id", Question_id ?? "")));
            if (i > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
    #endregion
    #region 试题信息类
    /// <summary>
    /// Carries one question's values between the readers above and their callers. Properties pass
    /// values through with no checks.
    /// </summary>
    public class QuestionInfo
    {
        #region Instance Data

        /// <summary>
        /// Until a setter runs, the int fields are 0 and the string fields are null. The readers
        /// above leave some of them that way, as their comments say.
        /// </summary>
        private int Question_Id_;
        private int Type_Id_;
        private int Subject_Id_;
        private string Content_;
        private string Answer_;
        private string AnswerA_;
        private string AnswerB_;
        private string AnswerC_;
        private string AnswerD_;
        private string AnswerE_;
        private string AnswerF_;
        private string AnswerG_;
        private string AnswerH_;
        private string AnswerI_;
        private string AnswerJ_;
        private string AnswerK_;
        private string AnswerO_;
        private string SelA_;
        private string SelB_;
        private string SelC_;
        private string SelD_;
        private string SelE_;
        private string SelF_;
        private string SelG_;
        private string SelH_;
        private string SelI_;
        private string SelJ_;
        private string SelK_;
        private string SelO_;
        /// <summary>
        /// ExamTest_Id is kept as text, exactly as read through ToString.
        /// </summary>
        private string ExamTest_Id_;
        /// <summary>
        /// Score is an int, although every reader here parses it with ToInt16.
        /// </summary>
        private int Score_;
        private string Subname_;
        private string typename_;
        

        /// <summary>
        /// None of the readers in this class set difficulty, Paper_id, PaperQuestion_id,
        /// Question_score or Question_No, so they stay null unless other code assigns them.
        /// </summary>
        private string difficulty_;

        private string _Paper_id;

        private string _PaperQuestion_id;

        /// <summary>
        /// Question_score and Question_No are strings kept apart from the int Score.
        /// </summary>
        private string _Question_score;
        private string _Question_No;
        


        #endregion

        #region Constructor

        public QuestionInfo()
        {
        }

        
        #endregion

        #region Properties
        /// <summary>
        /// 难度系数
        /// </summary>
        public string difficulty
        {
            get
            {
                return this.difficulty_;
            }
            set
            {
                this.difficulty_ = value;
            }
        }
        /// <summary>
        /// 科目名称
        /// </summary>
        public string Subname
        {
            get
            {
                return this.Subname_;
            }
            set
            {
                this.Subname_ = value;
            }
        }
        /// <summary>
        /// 题型名称
        /// </summary>
        public string typename
        {
            get
            {
                return this.typename_;
            }
            set
            {
                this.typename_ = value;
            }
        }
        /// <summary>
        /// 试题ID
        /// </summary>
        public int Question_Id
        {
            get
            {
                return this.Question_Id_;
            }
            set
            {
                this.Question_Id_ = value;
            }
        }
        /// <summary>
        /// 题型ID
        /// </summary>
        public int Type_Id
        {
            get
            {
                return this.Type_Id_;
            }
            set
            {
                this.Type_Id_ = value;
            }
        }
        /// <summary>
        /// 科目ID
        /// </summary>
        public int Subject_Id
        {
            get
            {
                return this.Subject_Id_;
            }
            set
            {
                this.Subject_Id_ = value;
            }
        }
        /// <summary>
        /// 试题描述
        /// </summary>
        public string Content
        {
            get
            {
                return this.Content_;
            }
            set
            {
                this.Content_ = value;
            }
        }
        /// <summary>
        /// 试题答案
        /// </summary>
        public string Answer
        {
            get
            {
                return this.Answer_;
            }
            set
            {
                this.Answer_ = value;
            }
        }
        /// <summary>
        /// 试题答案A
        /// </summary>
        public string AnswerA
        {
            get
            {
                return this.AnswerA_;
            }
            set
            {
                this.AnswerA_ = value;
            }
        }
        /// <summary>
        /// 试题答案B
        /// </summary>
        public string AnswerB
        {
            get
            {
                return this.AnswerB_;
            }
            set
            {
                this.AnswerB_ = value;
            }
        }
        /// <summary>
        /// 试题答案C
        /// </summary>
        public string AnswerC
        {
            get
            {
                return this.AnswerC_;
            }
            set
            {
                this.AnswerC_ = value;
            }
        }
        /// <summary>
        /// 试题答案D
        /// </summary>
        public string AnswerD
        {
            get
            {
                return this.AnswerD_;
            }
            set
            {
                this.AnswerD_ = value;
            }
        }
        /// <summary>
        /// 试题答案E
        /// </summary>
        public string AnswerE
        {
            get
            {
                return this.AnswerE_;
            }
            set
            {
                this.AnswerE_ = value;
            }
        }
        /// <summary>
        /// 试题答案F
        /// </summary>
        public string AnswerF
        {
            get
            {
                return this.AnswerF_;
            }
            set
            {
                this.AnswerF_ = value;
            }
        }
        /// <summary>
        /// 试题答案G
        /// </summary>
        public string AnswerG
        {
            get
            {
                return this.AnswerG_;
            }
            set
            {
                this.AnswerG_ = value;
            }
        }
        /// <summary>
        /// 试题答案H
        /// </summary>
        public string AnswerH
        {
            get
            {
                return this.AnswerH_;
            }
            set
            {
                this.AnswerH_ = value;
            }
        }
        /// <summary>
        /// 试题答案I
        /// </summary>
        public string AnswerI
        {
            get
            {
                return this.AnswerI_;
            }
            set
            {
                this.AnswerI_ = value;
            }
        }
        /// <summary>
        /// 试题答案J
        /// </summary>
        public string AnswerJ
        {
            get
            {
                return this.AnswerJ_;
            }
            set
            {
                this.AnswerJ_ = value;
            }
        }
        /// <summary>
        /// 试题答案K
        /// </summary>
        public string AnswerK
        {
            get
            {
                return this.AnswerK_;
            }
            set
            {
                this.AnswerK_ = value;
            }
        }
        /// <summary>
        /// 试题答案O
        /// </summary>
        public string AnswerO
        {
            get
            {
                return this.AnswerO_;
            }
            set
            {
                this.AnswerO_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerA选中状态
        /// </summary>
        public string SelA
        {
            get
            {
                return this.SelA_;
            }
            set
            {
                this.SelA_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerB选中状态
        /// </summary>
        public string SelB
        {
            get
            {
                return this.SelB_;
            }
            set
            {
                this.SelB_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerC选中状态
        /// </summary>
        public string SelC
        {
            get
            {
                return this.SelC_;
            }
            set
            {
                this.SelC_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerD
        /// 选中状态
        /// </summary>
        public string SelD
        {
            get
            {
                return this.SelD_;
            }
            set
            {
                this.SelD_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerE选中状态
        /// </summary>
        public string SelE
        {
            get
            {
                return this.SelE_;
            }
            set
            {
                this.SelE_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerF选中状态
        /// </summary>
        public string SelF
        {
            get
            {
                return this.SelF_;
            }
            set
            {
                this.SelF_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerG选中状态
        /// </summary>
        public string SelG
        {
            get
            {
                return this.SelG_;
            }
            set
            {
                this.SelG_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerH选中状态
        /// </summary>
        public string SelH
        {
            get
            {
                return this.SelH_;
            }
            set
            {
                this.SelH_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerI选中状态
        /// </summary>
        public string SelI
        {
            get
            {
                return this.SelI_;
            }
            set
            {
                this.SelI_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerJ选中状态
        /// </summary>
        public string SelJ
        {
            get
            {
                return this.SelJ_;
            }
            set
            {
                this.SelJ_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerK选中状态
        /// </summary>
        public string SelK
        {
            get
            {
                return this.SelK_;
            }
            set
            {
                this.SelK_ = value;
            }
        }
        /// <summary>
        /// 试题AnswerO选中状态
        /// </summary>
        public string SelO
        {
            get
            {
                return this.SelO_;
            }
            set
            {
                this.SelO_ = value;
            }
        }
        /// <summary>
        /// 试题集ID
        /// </summary>
        public string ExamTest_Id
        {
            get
            {
                return this.ExamTest_Id_;
            }
            set
            {
                this.ExamTest_Id_ = value;
            }
        }
        /// <summary>
        /// 试题分值
        /// </summary>
        public int Score
        {
            get
            {
                return this.Score_;
            }
            set
            {
                this.Score_ = value;
            }
        }

        /// <summary>
        /// 试卷试题ID
        /// </summary>
        public string PaperQuestion_id
        {
            get { return _PaperQuestion_id; }
            set { _PaperQuestion_id = value; }
        }
        /// <summary>
        /// 试卷ID
        /// </summary>
        public string Paper_id
        {
            get { return _Paper_id; }
            set { _Paper_id = value; }
        }
        /// <summary>
        /// 试题分数
        /// </summary>
        public string Question_score
        {
            get { return _Question_score; }
            set { _Question_score = value; }
        }
        /// <summary>
        /// 题序
        /// </summary>
        public string Question_No
        {
            get { return _Question_No; }
            set { _Question_No = value; }
        }
        #endregion
    }
    #endregion
    #region 试题类型信息类
    /// <summary>
    /// Carries one row of the type table. All three values are strings.
    /// </summary>
    public class QuestionType
    {
        private string _type_id;
        private string _type_name;
        /// <summary>
        /// basictype holds the stored code or, after GetQuestionType, the display label that
        /// replaced it.
        /// </summary>
        private string _basictype;
        /// <summary>
        /// 题型基本类型
        /// </summary>
        public string basictype
        {
            get { return _basictype; }
            set { _basictype = value; }
        }

        /// <summary>
        /// 题型名
        /// </summary>
        public string type_name
        {
            get { return _type_name; }
            set { _type_name = value; }
        }

        /// <summary>
        /// 题型Id
        /// </summary>
        public string type_id
        {
            get { return _type_id; }
            set { _type_id = value; }
        }
    }
    #endregion
    #region 试题类型类
    /// <summary>
    /// Reads and changes rows of the type table. Each method runs a single command with the same
    /// connection setting as QuestionDAL.
    /// </summary>
    public class QuestionTypeDAL
    {
        public QuestionTypeDAL()
        {
        }
        #region 获取试题类型
        /// <summary>
        /// 获得试题类型
        /// </summary>
        /// <returns>试题类型集合</returns>
        public ArrayList GetQuestionType()
        {
            // Returns one QuestionType per type row, in the order SQL Server returns them, because
            // the query has no order by.
            ArrayList al = new ArrayList();
            String strSql = "select * from  type";
            SqlDataReader sd = SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], System.Data.CommandType.Text, strSql);
            try
            {
            if (sd.HasRows)
            {
                while (sd.Read())
                {
                    QuestionType qt = new QuestionType();
                    qt.type_id = sd["type_id"].ToString();
                    qt.type_name = sd["name"].ToString();
                    qt.basictype = sd["basictype"].ToString();
                    // Codes "1" to "4" are replaced by labels for single-choice, multiple-choice,
                    // fill-in and text question kinds. Any other code, such as "5", stays as it
                    // is.
                    if (qt.basictype == "1")
                    {
                        qt.basictype = "单选类题型";
                    }
                    // The checks run one after another on the same field. A label never equals the
                    // next code, so each row is mapped at most once.
                    if (qt.basictype == "2")
                    {
                        qt.basictype = "多选类题型";
                    }
                    if (qt.basictype == "3")
                    {
                        qt.basictype = "填空类题型";
                    }
                    if (qt.basictype == "4")
                    {
                        qt.basictype = "文字类题型";
                    }
                    al.Add(qt);
                }
            }
            }
            finally
            {
            // Closes the reader even if reading a row throws.
            sd.Close();
            }
            return al;
        }
        #endregion

        #region 根据类型ID获取该类型名称
        /// <summary>
        /// 根据类型ID获取该类型名称
        /// </summary>
        /// <param name="TypeId">类型Id</param>
        /// <returns>类型名称</returns>
        public string GetTypeNameById(string TypeId)
        {
            // Returns the type's name, or "" when no row has this id.
            string sqlstr = "select name from type where type_id=@TypeId";
            return Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr, new SqlParameter("@TypeId", TypeId ?? "")));
        }
        /// <summary>
        /// 根据typeid得到该题型的基本类型
        /// </summary>
        public string GetQtBasictype(string typeId)
        {
            // Starts as "". A missing row or NULL value also ends as "" through Convert.ToString.
            string basictype="";
            string sqlstr = "select Basictype from type where type_id=@typeId";
            basictype = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr, new SqlParameter("@typeId", typeId ?? "")));
            return basictype;
        }
        #endregion
        #region 更新试题类型
        /// <summary>
        /// 更新试题类型
        /// </summary>
        /// <param name="qt">试题类型对象</param>
        public void UpdateType(QuestionType qt)
        {
            // Writes basictype exactly as given. An object taken from GetQuestionType carries the
            // label text, and this statement would store that label, not the code.
            String sqlstr = "update type set name=@name,basictype=@basictype where type_id=@type_id";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr,
                new SqlParameter("@name", qt.type_name ?? ""),
                new SqlParameter("@basictype", qt.basictype ?? ""),
                new SqlParameter("@type_id", qt.type_id ?? ""));
        }
        #endregion
        #region 添加试题类型
        /// <summary>
        /// 添加试题类型
        /// </summary>
        /// <param name="qt">试题类型对象</param>
        public void InsertType(QuestionType qt)
        {
            // qt.type_id is not part of the insert. Null name or basictype values are stored as
            // "".
            String sqlstr = "insert into type(name,basictype) values(@name,@basictype)";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr,
                new SqlParameter("@name", qt.type_name ?? ""),
                new SqlParameter("@basictype", qt.basictype ?? ""));
        }
        #endregion
        #region 删除试题类型
        /// <summary>
        /// 删除试题类型
        /// </summary>
        /// <param name="Typeid">试题类型ID</param>
        public void DeleteType(String Typeid)
        {
            // Deletes only the type row. Question rows with this Type_Id are left unchanged;
            // QuestionCountByType in QuestionDAL reports whether any exist.
            String sqlstr = "delete from type where type_id=@Typeid";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr, new SqlParameter("@Typeid", Typeid ?? ""));
        }
        #endregion
        #region 检查试题类型是否已存在
        /// <summary>
        /// 检查试题类型是否已存在
        /// </summary>
        /// <param name="typename">试题类型名称</param>
        /// <returns>切断试题类型是否已存在的状态</returns>
        public Boolean TypeInspect(String typename)
        {
            // Looks up a type id by exact name.
            String sqlstr = "select type_id from  type where name=@typename";
            String ret = Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlstr, new SqlParameter("@typename", typename ?? "")));
            // The result is inverted from the name: true means no type has this name yet, and
            // false means it exists. Convert.ToString gives "" for no row.
            if (ret == "")
                return true;
            return false;
        }
        #endregion

    }
    #endregion
    #region 下载试卷打印地址
    /// <summary>
    /// Wraps the Crystal Reports report file named in ResourceName and exposes its first five
    /// sections as properties.
    /// </summary>
    public class ReportExam : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public ReportExam()
        {
        }
        /// <summary>
        /// 下载试卷路径
        /// </summary>
        public override string ResourceName
        {
            // Always returns the same embedded report name.
            get
            {
                return "ReportExam.rpt";
            }
            // The setter discards any assigned value, so ResourceName can't be changed.
            set
            {
            }
        }

        /// <summary>
        /// These attributes hide each section property from the designer and from property
        /// browsing.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                // Sections are read by position, so Section1 to Section5 expect the report to
                // define at least five sections.
                return this.ReportDefinition.Sections[0];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return this.ReportDefinition.Sections[1];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section4
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }
    }
    #endregion
    #region SQL注入验证
    /// <summary>
    /// Two standalone string filters: one strips a fixed set of characters, the other reports
    /// whether text matches a list of SQL keywords.
    /// </summary>
    public class SqlVerification
    {
        public SqlVerification()
        { }

        #region 去除有害字符
        /// <summary>
        /// 去除有害字符
        /// </summary>
        public string ReplaceBadChar(string strChar)
        {
            // A null strChar throws NullReferenceException here. Whitespace-only input returns "".
            if (strChar.Trim() == "") return "";
            // Each Replace removes every occurrence of one character. For example, "a' or (1=1)"
            // becomes "a or 11" after the quote, both parentheses and "=" are gone.
            strChar = strChar.Replace("'", "");
            strChar = strChar.Replace("*", "");
            strChar = strChar.Replace("?", "");
            strChar = strChar.Replace("(", "");
            strChar = strChar.Replace(")", "");
            strChar = strChar.Replace("<", "");
            strChar = strChar.Replace("=", "");
            // Trims last, so spaces left at the ends by removed characters are dropped.
            return strChar.Trim();
        }
        #endregion
        #region 检查SQL注入
        /// <summary>
        /// 检查SQL注入
        /// </summary>
        public bool StringCheck(string str)
        {
            // true means the text passes and false means a keyword was found. Null and blank input
            // pass.
            if (str == null || str.Trim() == "")//防止空格与空值单击不通过
                return true;
            //去除空格（包括全角），防止/******/式注入
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"\s");
            // "%20" becomes a space and then every whitespace character is removed. For example,
            // "1%20select" is checked as "1select".
            str = reg.Replace(str.Replace("%20", " "), "");
            // The match ignores case and matches inside words, except "or", which counts only
            // where no letter, digit or underscore touches it, as in "'or'". "word" and "10:30" pass.
            string pattern = @"select|insert|delete from|count\(|drop table |update |truncate |asc\(|mid\(|char\(|xp_cmdshell |exec master|net localgroup administrators|net user|\bor\b";
            // Whitespace removal happens first, so "'a' or 'b'" is checked as "'a'or'b'". There
            // the quotes leave "or" with no letter beside it, so it matches and the method returns
            // false.
            bool blnResult = System.Text.RegularExpressions.Regex.IsMatch(str, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (blnResult)
            {
                // This is reached on the first keyword match anywhere in the text.
                return false;
            }
            return true;
        }
        #endregion
    }

    #endregion
}
