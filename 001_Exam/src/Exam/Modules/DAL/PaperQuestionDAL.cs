/*
 * Reads and writes the PaperQuestion table, where each row links a paper to a question and stores
 * that question's number and score within the paper. Public methods build a WHERE or ORDER BY
 * fragment plus SqlParameters and pass them to private SQL helpers, which run them through
 * SqlHelper against the "conn_Default" connection string from app settings. Several methods
 * combine these rows with question data from QuestionDAL, for example to filter a paper's
 * questions by type and then fill in per-paper number, id and score. Renumbering methods load rows
 * in a chosen order and write each row back one at a time. The file also holds PersonInfo, a plain
 * property bag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections;
using Microsoft.ApplicationBlocks.Data;
using System.Text;
namespace Exam.Modules.DAL
{
	public class PaperQuestionDAL
	{
		/// <summary>
		/// Supplies question details and type filtering used when building paper question lists.
		/// </summary>
		private QuestionDAL qDAL = new QuestionDAL();
		private SubjectDAL sDAL= new SubjectDAL();
		private AdminExamDAL _AdminExamDAL = new AdminExamDAL();
		public PaperQuestionDAL()
		{
		}
		#region 插入设置信息 insertPaperQuestionInfo
		/// <summary>
		/// Returns the new PaperQuestion_id produced by the insert.
		/// </summary>
		public int insertPaperQuestionInfo(QuestionInfo pqi)
		{
			return SQLinsertPaperQuestionInfo(pqi);
		}
		#endregion

		#region 插入设置信息 AutoAddPQList
		/// <summary>
		/// Adds each question to the paper with consecutive numbers starting at Count, and returns
		/// the next unused number so that later calls continue the sequence. For example, Count=5
		/// with three questions gives numbers 5, 6 and 7 and returns 8.
		/// </summary>
		public int AutoAddPQList(ArrayList QuestionList, int Count,string paperid,string Score)
		{
			for (int i=0;i<QuestionList.Count;i++)
			{
				QuestionInfo qi = new QuestionInfo();
				qi=(QuestionInfo)QuestionList[i];
				qi.Paper_id=paperid;
				// A non-blank Score overrides every question's score; a blank one keeps each
				// question's own Score.
				if (Score.Trim().Length>0)
				{
					qi.Question_score=Score;
				}
				else
				{
					qi.Question_score=qi.Score.ToString();
				}
				qi.Question_No=Count.ToString();
				Count++;
				SQLinsertPaperQuestionInfo(qi);
			}
			return Count;
		}
		#endregion


		#region 更新设置信息 UpdatePaperQuestionInfo
		public void UpdatePaperQuestionInfo(QuestionInfo pqi)
		{
			SQLUpdatePaperQuestionInfo(pqi);
		}
		#endregion

		#region 删除设置信息 DeletePaperQuestionInfo
		public void DeletePaperQuestionInfo(string ID)
		{
			SQLDeletePaperQuestionInfo(ID);
		}
		#endregion

		#region 检查试卷是否已使用 CheckPaperUsed
		public bool CheckPaperUsed(string paperid)
		{ 
			return false;
		}
		#endregion

		#region 得到题库中的题目信息 GetPaperQuestionInfoByPQid
		/// <summary>
		/// Reads the link row by its id, loads the question it points to through qDAL, then copies
		/// the paper, number and score from the row. When no row matches, qId stays empty and the
		/// paper fields are not set.
		/// </summary>
		public QuestionInfo GetPaperQuestionInfoByPQid(string PQid)
		{
			QuestionInfo pqi=new QuestionInfo();
			string items=" where PaperQuestion_id=@PQid";
			DataTable dt=SQLGetPaperQuestionInfo(items,MakeParam("@PQid",PQid));
			string qId="";
			ArrayList qList=new ArrayList();
			if (dt.Rows.Count>0)
			{
				 qId=dt.Rows[0]["Question_id"].ToString();
			}
			qList=qDAL.GetQuestionInfo(qId);
			pqi=(QuestionInfo)qList[0];
			if (dt.Rows.Count>0)
			{
				pqi.PaperQuestion_id=PQid;
				pqi.Paper_id=dt.Rows[0]["Paper_id"].ToString();
				pqi.Question_No=dt.Rows[0]["Question_No"].ToString();
				pqi.Question_score=dt.Rows[0]["Question_score"].ToString();
			}
			return pqi;
		}
		#endregion

		#region 得到试卷信息
		/// <summary>
		/// Reads the paper's entries ordered by number, keeps those whose question matches Typeid
		/// through qDAL, then fills in each question's paper-specific id, number and score.
		/// </summary>
		public ArrayList GetPaperQuestionInfobyIDOrPaperid(string paperid,string Typeid)
		{  
			ArrayList pqList=new ArrayList();
			pqList=GetPaperQuestionInfoByPaperId(paperid);
			ArrayList QList=new ArrayList();
			QList=qDAL.GetQByIDsAndType(pqList,Typeid);
			return GetPQInfobyPidAorQList(QList,paperid);
		}
		#endregion

		#region 得到试卷信息 GetPQInfobyPidAorQList
		/// <summary>
		/// Runs three separate scalar queries per question, each keyed by paper and question id, so
		/// a list of n questions costs about 3n round trips or more.
		/// </summary>
		public ArrayList GetPQInfobyPidAorQList(ArrayList QList,string PaperID)
		{
			ArrayList pqList=new ArrayList();
			for (int i=0;i<QList.Count;i++)
			{
				QuestionInfo qi=(QuestionInfo)QList[i];
				qi.PaperQuestion_id=SQLGetPQIDbyPaperIDorQid(PaperID,qi.Question_Id.ToString()).ToString();
				// A zero result means no row or an empty value, and in that case the question
				// keeps the Question_No it already had.
				if (SQLGetPQNobyPaperIDorQid(PaperID,qi.Question_Id.ToString())!=0)
				{
					qi.Question_No=SQLGetPQNobyPaperIDorQid(PaperID,qi.Question_Id.ToString()).ToString();
			
				}
				qi.Question_score=SQLGetPQScoreCountbyTyepId(PaperID,qi.Question_Id.ToString()).ToString();
				pqList.Add(qi);
			}
			return pqList;
		}
		#endregion

		#region 根据试卷条件筛选出题目
		/// <summary>
		/// A positive count asks qDAL for that many questions of the subject and type and passes
		/// judge by reference for qDAL to set; zero or a negative count fetches all matching
		/// questions.
		/// </summary>
		public ArrayList GetQuestionInfo(int Subject_id, int type_id, int count,ref int judge)
		{
			ArrayList qList=new ArrayList();
			
			if (count>0)
			{
				 qList=qDAL.GetCountQuestion(Subject_id,type_id,count,ref judge);
			}
			else
			{
				 qList=qDAL.GetQuestion(Subject_id,type_id);
			}
			return qList;
		}
		#endregion

		#region 判断所选题目是否在试卷中  isPaperQuestion
		/// <summary>
		/// Returns false as soon as an entry's Question_Id equals id after trimming, and true when
		/// none match, so true means the id is not yet in the list.
		/// </summary>
		public bool isPaperQuestion(ArrayList PaperQuestionList, string id)
		{
			for (int i=0;i<PaperQuestionList.Count;i++)
			{
				QuestionInfo qi=(QuestionInfo)PaperQuestionList[i];
				if (string.Equals(qi.Question_Id.ToString().Trim(),id.Trim()))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region 删除数组中的值
		/// <summary>
		/// Builds a new list without the entries whose Question_Id matches id after trimming; the
		/// ArrayList passed in is not changed.
		/// </summary>
		public ArrayList DelArrayList(ArrayList PaperQuestionList, string id)
		{
			ArrayList pqi  = new ArrayList();
			for (int i=0;i<PaperQuestionList.Count;i++)
			{
                QuestionInfo qi = new QuestionInfo();
                qi=(QuestionInfo)PaperQuestionList[i];
                if (!string.Equals(qi.Question_Id.ToString().Trim(),id.Trim()))
                {
                    pqi.Add(qi);
                }
			}
			return pqi;
		}
		#endregion


		#region 输入字符处理
		/// <summary>
		/// Trims the input and HTML-encodes double quotes and angle brackets. Null or empty input
		/// returns an empty string.
		/// </summary>
		public string InputText(string inputString)
		{
			StringBuilder retVal=new StringBuilder();
			if (inputString!=null && inputString!=string.Empty)	
			{
				inputString=inputString.Trim();
				for (int i = 0; i < inputString.Length; i++)				
				{
					
					switch (inputString[i])
					{
						case '\"':
							retVal.Append("&quot;");
							break;
						case '<':
							retVal.Append("&lt;");
							break;
						case '>':
							retVal.Append("&gt;");
							break;
						default:
							retVal.Append(inputString[i]);
							break;
					}
				}
				// Runs after encoding, so every single quote becomes a space. The entities added
				// above contain no single quotes and are left intact. For example, the input a<'b"
				// becomes a&lt; b&quot;.
				retVal.Replace("\'"," ");  
			}
			return ((retVal).ToString());
		}
		#endregion

		#region 编辑试卷中 对应的PaperQuestionID
		public void orderPaperQuestion()
		{

		}
		#endregion

		#region 重排试卷中题目的序号
		/// <summary>
		/// Renumbers the entries from index No to the end and saves each one to the database
		/// straight away. When type is 1, No is incremented before it is assigned, so No=0 over
		/// three entries gives 1, 2, 3. With any other type, every entry gets the same value No.
		/// </summary>
		private ArrayList DelorderPaperQuestion(ArrayList PaperQuestionList,ArrayList PQList,int No,int type)
		{
			ArrayList pqi  = new ArrayList();
			for (int i=No;i<PaperQuestionList.Count;i++)
			{
				QuestionInfo qi = new QuestionInfo();
                qi=(QuestionInfo)PaperQuestionList[i];
                if (type==1)
                {
                    No++;
                }
                qi.Question_No= Convert.ToString(No);
                UpdatePaperQuestionInfo(qi);
				pqi.Add(qi);
			}
			return pqi;
		}
		#endregion

		#region 删除试卷中题目信息 DeleteAllPaperQuestionInfo
		/// <summary>
		/// Removes every question link of the given paper, not just a single row.
		/// </summary>
		public void DeleteAllPaperQuestionInfo(string id)
		{
            SQLDeleteAllPaperQuestionInfo(id);
		}
		#endregion

		#region 模糊查询试卷中题目信息 
        /// <summary>
        /// Blank arguments add no filter and no parameter, so parameters are created only for
        /// clauses that use them. Results are always ordered by question type and then by number.
        /// </summary>
        public ArrayList ExplorerPaperQuestionInfoBytypeidAndpaperid(string Typeid,string paperid)
		{
			string items="";
			ArrayList parms=new ArrayList();
            if (paperid.Trim().Length>0)
            {
                items=" and PaperQuestion.Paper_id=@PaperID ";
				parms.Add(MakeParam("@PaperID",paperid));
            }
			if (Typeid.Trim().Length>0)
			{
				items=items+" and Question.Type_Id=@TypeID ";
				parms.Add(MakeParam("@TypeID",Typeid));
			}
			items=items+" order by Question.Type_Id,PaperQuestion.Question_No";
			return ExplorerPaperQuestionInfo(items,(SqlParameter[])parms.ToArray(typeof(SqlParameter)));
		}
		#endregion

		#region 查询试卷中题目信息 ExplorerPaperQuestionInfo
		/// <summary>
		/// items must begin with " and" or " order by" because it is appended after the join
		/// condition. Question_id must parse as an int. The reader is closed once all rows have
		/// been read.
		/// </summary>
		private ArrayList ExplorerPaperQuestionInfo(string items,params SqlParameter[] parms)
		{
			ArrayList pqList=new ArrayList();
			
			SqlDataReader dr= SQLGetPaperAndQuestionInfo(items,parms);
			while (dr.Read())
			{
				QuestionInfo pqi=new QuestionInfo();
				pqi.PaperQuestion_id=dr["PaperQuestion_id"].ToString().Trim();
				pqi.Paper_id=dr["Paper_id"].ToString().Trim();
				pqi.Question_Id= Convert.ToInt32(dr["Question_id"].ToString().Trim());
				pqi.Question_No=dr["Question_No"].ToString().Trim();
				pqi.Question_score=dr["Question_score"].ToString().Trim();
                pqi.Content=dr["Content"].ToString().Trim();
                pqi.Answer =dr["Answer"].ToString().Trim();
                pqi.AnswerA =dr["AnswerA"].ToString().Trim();
                pqi.AnswerB =dr["AnswerB"].ToString().Trim();
                pqi.AnswerC =dr["AnswerC"].ToString().Trim();
                pqi.SelA =dr["SelA"].ToString().Trim();
                pqi.SelB =dr["SelB"].ToString().Trim();
                pqi.SelC =dr["SelC"].ToString().Trim();
                pqi.SelD=dr["SelD"].ToString().Trim();
				pqList.Add(pqi);
			}
			dr.Close();
			return pqList;
		}
		#endregion

		#region 按题型重排试卷题目序号 UpdateALLPaperQuestionNobyTypeid
		/// <summary>
		/// Reassigns numbers 1..n across the paper by type, with ties broken by PaperQuestion_id,
		/// and writes every row back. For example, rows with types 2, 1, 1 give the two type-1 rows
		/// numbers 1 and 2 and the type-2 row number 3.
		/// </summary>
		public void UpdateALLPaperQuestionNobyTypeid(string paperId)
		{
			ArrayList qList=new ArrayList();
			string items=" and PaperQuestion.Paper_id=@PaperID order by Question.Type_Id,PaperQuestion.PaperQuestion_id";
			SqlDataReader dr= SQLGetPaperAndQuestionInfo(items,MakeParam("@PaperID",paperId));
			while (dr.Read())
			{
				QuestionInfo pqInfo=new QuestionInfo();
				pqInfo.PaperQuestion_id=dr["PaperQuestion_id"].ToString().Trim();
				pqInfo.Paper_id=dr["Paper_id"].ToString().Trim();
				pqInfo.Question_Id= Convert.ToInt32(dr["Question_id"].ToString().Trim());
				pqInfo.Question_No=dr["Question_No"].ToString().Trim();
				pqInfo.Question_score=dr["Question_score"].ToString().Trim();

				qList.Add(pqInfo);
			}
			dr.Close();
			DelorderPaperQuestion(qList,qList,0,1);
		}
		#endregion

		#region 更新序号 UpateALLNo
		/// <summary>
		/// Writes all four columns of each entry back by its PaperQuestion_id; it does not
		/// renumber.
		/// </summary>
		public void UpateALLNo(ArrayList PaperInfoList)
		{
			for (int i=0;i<PaperInfoList.Count;i++)
			{
				QuestionInfo pqtemp=new QuestionInfo();
				pqtemp=(QuestionInfo)PaperInfoList[i];
				UpdatePaperQuestionInfo(pqtemp);
			}
		}
		#endregion

		#region 获得题目的答案 GetQuestionInfoByID
		/// <summary>
		/// 获得题目的答案
		/// </summary>
		public QuestionInfo GetQuestionInfoByID(string id)
		{
			// Copies only the options and answers into a fresh object, so every other field of the
			// result keeps its default value.
			QuestionInfo qi=(QuestionInfo)qDAL.GetQuestionInfo(id)[0];
			QuestionInfo newqi = new QuestionInfo();
			newqi.SelA=qi.SelA;
			newqi.SelB=qi.SelB;
			newqi.SelC=qi.SelC;
			newqi.SelD=qi.SelD;
			newqi.Answer=qi.Answer;
			newqi.AnswerA=qi.AnswerA;
			newqi.AnswerB=qi.AnswerB;
			newqi.AnswerC=qi.AnswerC;
			newqi.AnswerD=qi.AnswerD;
			return newqi;
		}
		#endregion

		#region 得到试卷中的题数 GetPaperQuestionCount
		/// <summary>
		/// Counts all link rows of the paper.
		/// </summary>
		public int GetPaperQuestionCount(string id)
		{
			string items=" where Paper_id=@PaperID ";
			return SQLGetPaperQuestionCount(items,MakeParam("@PaperID",id));
		}
		#endregion

		#region 得到试卷类型的题目数量
		/// <summary>
		/// Counts the paper's questions whose type matches TypeID, using qDAL to filter by type.
		/// </summary>
		public string GetPQCountbyTyepId(string TypeID,string paperId)
		{
			ArrayList pqIdList=new ArrayList();
			pqIdList=GetPaperQuestionIdsByPaperId(paperId);

			ArrayList idList=new ArrayList();
			idList=qDAL.GetQByIDsAndType(pqIdList,TypeID);
			return idList.Count.ToString();
		}
		#endregion

		#region 得到试卷类型获得的分数
		/// <summary>
		/// Adds up the per-paper score of each question of the given type, with one query per
		/// question. For example, scores 2, 2 and 5 give "9".
		/// </summary>
		public string GetPQScoreCountbyTyepId(string TypeID,string paperId)
		{
			ArrayList pqandType=new ArrayList();
			pqandType=GetPaperQuestionIdsByPaperId(paperId);
			
			ArrayList idList=new ArrayList();
			idList=qDAL.GetQByIDsAndType(pqandType,TypeID);
			int count=0;
			ArrayList qList=new ArrayList();
			for (int i=0;i<idList.Count;i++)
			{
				QuestionInfo qi=(QuestionInfo)idList[i];
				count+=SQLGetPQScoreCountbyTyepId(paperId,qi.Question_Id.ToString());
			}
			return count.ToString();
		}
		#endregion

		#region 得到试卷Id列表 GetPaperQuestionIdsByPaperId
		public ArrayList GetPaperQuestionIdsByPaperId(string paperId)
		{
			string items="";
			if (paperId.Trim().Length>0)
			{
				items=items+" where Paper_id=@PaperID ";
			}
			ArrayList idList=new ArrayList();
			DataTable dt=SQLGetPaperQuestionInfo(items,MakeParam("@PaperID",paperId));
			for (int i=0;i<dt.Rows.Count;i++)
			{
				QuestionInfo qi=new QuestionInfo();
				qi.Question_Id=Convert.ToInt32(dt.Rows[i]["Question_id"].ToString());
				idList.Add(qi);
			}
			return idList;
		}
		#endregion

		#region 得到试卷列表 GetPaperQuestionInfoByPaperId
		/// <summary>
		/// Same filtering as above, but ordered by Question_No and also carrying score and number.
		/// </summary>
		public ArrayList GetPaperQuestionInfoByPaperId(string paperId)
		{
			string items="";
			if (paperId.Trim().Length>0)
			{
				items=items+" where Paper_id=@PaperID ";
			}
			items=items+" order by Question_No";
			ArrayList idList=new ArrayList();
			DataTable dt=SQLGetPaperQuestionInfo(items,MakeParam("@PaperID",paperId));
			for (int i=0;i<dt.Rows.Count;i++)
			{
				QuestionInfo qi=new QuestionInfo();
				qi.Question_Id=Convert.ToInt32(dt.Rows[i]["Question_id"].ToString());
				qi.Question_score=dt.Rows[i]["Question_score"].ToString();
				qi.Question_No=dt.Rows[i]["Question_No"].ToString();
				idList.Add(qi);
			}
			return idList;
		}
		#endregion

		#region 获取试卷的总分
		/// <summary>
		/// 获取试卷的总分
		/// </summary>
		/// <param name="PaperID">试卷ID</param>
		/// <param name="QuestionID">题目ID</param>
		public string GetScorebyPaperIDAndQuestionID(string PaperID,string QuestionID)
		{
			// An empty QuestionID sums the whole paper. @QuestionID is passed either way and is
			// only used when its clause is added.
			string items=" where Paper_id=@PaperID";
			if (QuestionID!="")
			{
				items+=" and Question_id=@QuestionID";
			}
			return SQLGetScorebyPaperIDAndQuestionID(items,MakeParam("@PaperID",PaperID),MakeParam("@QuestionID",QuestionID)).ToString();
		}
		#endregion

		#region 生成参数 MakeParam
		/// <summary>
		/// A null value is replaced by an empty string so the parameter never gets null as its
		/// value.
		/// </summary>
		private static SqlParameter MakeParam(string name,object value)
		{
			return new SqlParameter(name,value==null ? (object)string.Empty : value);
		}
		#endregion

		#region 插入设置信息 SQLinsertPaperQuestionInfo
		private int SQLinsertPaperQuestionInfo(QuestionInfo pqi)
		{
			string items="insert into PaperQuestion(Paper_id,Question_id,Question_score,Question_No) values ("
				+"@PaperID"
				+","
				+"@QuestionID"
				+","
				+"@QuestionScore"
				+","
				+"@QuestionNo"
				+");SELECT @@IDENTITY";
			int newID=Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, items,
				MakeParam("@PaperID",pqi.Paper_id),
				MakeParam("@QuestionID",pqi.Question_Id),
				MakeParam("@QuestionScore",pqi.Question_score),
				MakeParam("@QuestionNo",pqi.Question_No)));
			return newID;
		}
		#endregion

		#region 更新题库信息 SQLUpdatePaperQuestionInfo
		/// <summary>
		/// Overwrites all four columns of the row matching PaperQuestion_id. It returns true
		/// whether or not any row was affected.
		/// </summary>
		private bool SQLUpdatePaperQuestionInfo(QuestionInfo pqi)
		{
			string items="update PaperQuestion set Paper_id=@PaperID,Question_id=@QuestionID, Question_score=@QuestionScore,Question_No=@QuestionNo where PaperQuestion_id=@PQid ";
			SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, items,
				MakeParam("@PaperID",pqi.Paper_id),
				MakeParam("@QuestionID",pqi.Question_Id),
				MakeParam("@QuestionScore",pqi.Question_score),
				MakeParam("@QuestionNo",pqi.Question_No),
				MakeParam("@PQid",pqi.PaperQuestion_id));
			return true;
		}
		#endregion

		#region 删除题库信息 SQLDeletePaperQuestionInfo
		/// <summary>
		/// Deletes one link row by its PaperQuestion_id and returns true regardless of the result.
		/// </summary>
		private bool SQLDeletePaperQuestionInfo(string ID)
		{
			string items=" delete from PaperQuestion where PaperQuestion_id=@PQid ";
			SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, items, MakeParam("@PQid",ID));
			return true;
		}
		#endregion

		#region 删除题库信息 SQLDeleteAllPaperQuestionInfo
		/// <summary>
		/// 删除题信息
		/// </summary>
		private bool SQLDeleteAllPaperQuestionInfo(string ID)
		{
            string items=" delete from PaperQuestion where Paper_id=@PaperID ";
            SqlHelper.ExecuteNonQuery(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, items, MakeParam("@PaperID",ID));
            return true;
		}
		#endregion

		#region 得到题库中的题目信息GetPaperQuestionInfo
		/// <summary>
		/// items is concatenated straight after the table name, so it must start with a space. The
		/// first result table is returned.
		/// </summary>
		private DataTable SQLGetPaperQuestionInfo(string items,params SqlParameter[] parms)
		{
			string sqlStr="select * from PaperQuestion"+items;
			DataSet ds= SqlHelper.ExecuteDataset(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms);
			return ds.Tables[0];
		}
		#endregion

		#region 查询试卷的题目 SQLGetPaperAndQuestionInfo
		/// <summary>
		/// Uses an implicit join on Question_Id. The caller owns the returned reader and must close
		/// it.
		/// </summary>
		private SqlDataReader SQLGetPaperAndQuestionInfo(string items,params SqlParameter[] parms)
		{
            string sqlStr="select PaperQuestion.*,Question.* from PaperQuestion,Question where PaperQuestion.Question_Id=Question.Question_Id "+items;
            return SqlHelper.ExecuteReader(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms);
		}
		#endregion

		#region 得到题库中的题数 SQLGetPaperQuestionCount
		/// <summary>
		/// Converts the count(*) scalar to int; items works the same way as in the table query.
		/// </summary>
		private int SQLGetPaperQuestionCount(string items,params SqlParameter[] parms)
		{
			string sqlStr="select count(*) from PaperQuestion"+items;
			return Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms));
		}
		#endregion

		#region 得到题目分数 SQLGetPQScoreCountbyTyepId
		/// <summary>
		/// The query runs twice, once to test for an empty result and once to convert it. A missing
		/// row or a NULL gives "" from Convert.ToString, so the method returns 0. If several rows
		/// match, ExecuteScalar uses the first one.
		/// </summary>
		private int SQLGetPQScoreCountbyTyepId(string PaperID, string Qid)
		{
			string sqlStr="select Question_score from PaperQuestion where Paper_id=@PaperID and Question_id=@QuestionID";
			SqlParameter[] parms=new SqlParameter[]{MakeParam("@PaperID",PaperID),MakeParam("@QuestionID",Qid)};
			int count=0;
			if (Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms))!="")
			{
				count= Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms)) ;
			}

			return count;
		}
		#endregion


		#region 得到题目PaperQuestion.id SQLGetPQIDbyPaperIDorQid
		/// <summary>
		/// Same two-query pattern: returns the link row id, or 0 when the question is not on the
		/// paper.
		/// </summary>
		private int SQLGetPQIDbyPaperIDorQid(string PaperID, string Qid)
		{
			string sqlStr="select PaperQuestion_id from PaperQuestion where Paper_id=@PaperID and Question_id=@QuestionID";
			SqlParameter[] parms=new SqlParameter[]{MakeParam("@PaperID",PaperID),MakeParam("@QuestionID",Qid)};
			int count=0;
			if (Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms))!="")
			{
				count= Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms)) ;
			}

			return count;
		}
		#endregion

		#region 得到题目序号 SQLGetPQNobyPaperIDorQid
		/// <summary>
		/// Same two-query pattern: returns the question's number on the paper, or 0 when there is
		/// no row or the value is NULL.
		/// </summary>
		private int SQLGetPQNobyPaperIDorQid(string PaperID, string Qid)
		{
			string sqlStr="select Question_No from PaperQuestion where Paper_id=@PaperID and Question_id=@QuestionID";
			SqlParameter[] parms=new SqlParameter[]{MakeParam("@PaperID",PaperID),MakeParam("@QuestionID",Qid)};
			int count=0;
			if (Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms))!="")
			{
				count= Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms));
			}

			return count;
		}
		#endregion

		#region 获取试卷的总分 SQLGetScorebyPaperIDAndQuestionID
		/// <summary>
		/// sum() yields NULL when no rows match, which converts to "" and so gives a total of 0.
		/// </summary>
		private int SQLGetScorebyPaperIDAndQuestionID(string items,params SqlParameter[] parms)
		{
			int count=0;
			string sqlStr=" select sum(Question_score) from PaperQuestion "+items;
			if (Convert.ToString(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms))!="")
			{
				count= Convert.ToInt32(SqlHelper.ExecuteScalar(ConfigurationSettings.AppSettings["conn_Default"], CommandType.Text, sqlStr, parms));
			}
			return count;
		}
		#endregion

	}

	#region PersonInfo Class 考生信息
	/// <summary>
	/// Holds an examinee's record. Each property reads and writes its own backing string field with
	/// no checks or conversion.
	/// </summary>
	public class PersonInfo
	{ 
		#region priviate 定义

		private string _Person_id;
		private string _name;
		private string _User_id;
		private string _Pwd;
		private string _Sex;
		private string _Speciality;
		private string _Age;
		private string _Introduction;
		private string _year;
		private string _Class;
		private string _Limit_Id;
		#endregion
		
		#region 构造函数 
		public PersonInfo()
		{
		}
		#endregion

		#region Public Property

		public string Person_id
		{
			get{return _Person_id;}
			set{_Person_id=value;}
		}
		public string name
		{
			get{return _name;}
			set{_name=value;}
		}
		public string User_id
		{
			get{return _User_id;}
			set{_User_id=value;}
		}
		public string Pwd
		{
			get{return _Pwd;}
			set{_Pwd=value;}
		}
		public string Sex
		{
			get{return _Sex;}
			set{_Sex=value;}
		}
		public string Speciality
		{
			get{return _Speciality;}
			set{_Speciality=value;}
		}
		public string Age
		{
			get{return _Age;}
			set{_Age=value;}
		}
		public string Introduction
		{
			get{return _Introduction;}
			set{_Introduction=value;}
		}
		public string year
		{
			get{return _year;}
			set{_year=value;}
		}
		public string Class
		{
			get{return _Class;}
			set{_Class=value;}
		}
		public string Limit_Id
		{
			get{return _Limit_Id;}
			set{_Limit_Id=value;}
		}

		#endregion
	}
	#endregion
}
