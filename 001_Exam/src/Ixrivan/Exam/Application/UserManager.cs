/*
 * Keeps the logged-in examinee and the administrator or teacher as UserContextExam objects in two
 * session slots, "stucontext" and "admincontext", filling them from Exam_users by permission code
 * (2 for examinees, 0 or 1 for staff). The parameterless getters expect the slot to be filled
 * already and otherwise end the request with a timeout alert. The examinee context's FlowID and
 * CurrentPaperID drive GetNextPaperID, which walks the flow's paper list, and GetResult, which
 * loads or creates the Exam_ExamResult row for that user, flow and paper and rebuilds its paper
 * items from the stored question XML.
 */
using System;
using System.Collections;
using System.Web;
using Ixrivan.Exam;
using Ixrivan.Exam.Application;
using Ixrivan.DB;
using System.Data;
using System.Xml;
using Ixrivan.Application;
namespace Ixrivan.Exam.Application 
{
	/// <summary>
	/// 管理系统的登录和系统中的各种Context
	/// </summary>
	public class UserManager 
	{
		/// <summary>
		/// 得到用户登录信息，如果不存在，提示重新登录
		/// </summary>
		/// <returns></returns>
		public static UserContextExam GetUserContext() 
		{
			// Response.End stops the request, so the cast below is reached only when a context is
			// stored.
			if (HttpContext.Current.Session["stucontext"] == null)
			{
				HttpContext.Current.Response.Write("<script>alert('超时，请重新登录。'); </script>");
				HttpContext.Current.Response.End();
			}
			return (UserContextExam)HttpContext.Current.Session["stucontext"];
		}
		
		/// <summary>
		/// Once the slot is filled, account is ignored and the stored context is returned even for
		/// a different account; null means no examinee row matched.
		/// </summary>
		public static UserContextExam GetUserContext(string account)
		{
			if (HttpContext.Current.Session["stucontext"] == null)
			{
				Database db=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
				UserContextExam context;
				DataView dv=db.Query("select A.id,A.psw,A.name,a.permission,B.id flowid from [Exam_users] A left join Exam_examflow B on A.flowid=B.id where a.permission=2 and  A.uid=@1",account);
				if(dv.Count>0)
				{
					context=new UserContextExam(Convert.ToInt32(dv[0]["id"]));
					context.User=account;
					context.Name=dv[0]["name"].ToString();
					context.FlowID=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["flowid"]);
					// A flow id of 0 marks a user who is not bound to any flow.
					context.IsBindFlow=(context.FlowID==0)?false:true;
					context.Permission=Permission.User;
					context.User=account;
					HttpContext.Current.Session["stucontext"]=context;
				}
				else
					return null;
			}
			return (UserContextExam)HttpContext.Current.Session["stucontext"];
		}

		/// <summary>
		/// Works like the examinee overload but admits permission 0 or 1, maps them to Admin and
		/// Teacher, and stores the result under "admincontext".
		/// </summary>
		public static UserContextExam GetAdminContext(string account) 
		{
			if (HttpContext.Current.Session["admincontext"] == null)
			{
				Database db=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
				UserContextExam context;
				DataView dv=db.Query("select A.id,A.psw,A.name,a.permission,B.id flowid from [Exam_users] A left join Exam_examflow B on A.flowid=B.id where a.permission in (0,1) and  A.uid=@1",account);
				if(dv.Count>0)
				{
					context=new UserContextExam(Convert.ToInt32(dv[0]["id"]));
					context.User=account;
					context.Name=dv[0]["name"].ToString();
					context.FlowID=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["flowid"]);
					context.IsBindFlow=(context.FlowID==0)?false:true;
					if (dv[0]["permission"].ToString()=="0")
						context.Permission=Permission.Admin;
					else if (dv[0]["permission"].ToString()=="1")  
						context.Permission=Permission.Teacher;
					else
						context.Permission=Permission.User;
					context.User=account;
					HttpContext.Current.Session["admincontext"]=context;
				}
				else
					return null;
			}
			return (UserContextExam)HttpContext.Current.Session["admincontext"];
		}

		public static UserContextExam GetAdminContext() 
		{
			if (HttpContext.Current.Session["admincontext"] == null)
			{
				HttpContext.Current.Response.Write("<script>alert('超时，请重新登录。'); </script>");
				HttpContext.Current.Response.End();
			}
			return (UserContextExam)HttpContext.Current.Session["admincontext"];
		}

		/// <summary>
		/// Clearing one slot leaves the other in place, so an examinee context and a staff context
		/// can exist in the same session.
		/// </summary>
		public static void ClearUserContext() 
		{
			HttpContext.Current.Session.Remove("stucontext");
		}
		
		public static void ClearAdminContext() 
		{
			HttpContext.Current.Session.Remove("admincontext");
		}

		/// <summary>
		/// Compares psw as a plain string against the first matching staff row; on success the
		/// admin slot is replaced with a fresh context whose FlowID and IsBindFlow are left unset,
		/// and false means either no row or a mismatch.
		/// </summary>
		public static bool CheckLoginAdmin(string user,string psw)
		{
			Database db=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			DataView dv=db.Query("select id,psw,name,flowid,permission from [Exam_users] where Permission in(0,1) and uid=@1",user);
			if(dv.Count>0)
			{
				if(psw==dv[0]["psw"].ToString())
				{
					UserContextExam context=new UserContextExam(Convert.ToInt32(dv[0]["id"]));
					context.User=user;
					context.Name=dv[0]["name"].ToString();
					if (dv[0]["permission"].ToString()=="1")  
						context.Permission=Permission.Teacher;
					else
						context.Permission=Permission.Admin;
					HttpContext.Current.Session["admincontext"]=context;
				    return true;
				}
			}
			return false;
		}
		
		public static void SetAdminPro()
		{
			
		}

		public static int CheckLoginUser(string user,string psw)
		{
			return 1;
		}
		/// <summary>
		/// 根据UserContext中记录的PaperID和FlowID计算下一张试卷的ID。
		/// </summary>
		/// <returns></returns>
		public static int GetNextPaperID() 
		{
			// Returns the paper after the current one in the flow's PaperIDList, or 0 when there
			// is no current paper, when it is the last one, or when it is not in the list; with
			// [5, 8, 9], current 8 gives 9 and current 9 gives 0.
			UserContextExam userContext=GetUserContext();
			if(userContext.CurrentPaperID!=0)
			{
				ExamFlow examFlow=GetObject.GetExamFlow(userContext.FlowID);
				ArrayList paperList=examFlow.PaperIDList;
				for(int i=0;i<paperList.Count;i++)
				{
					if(userContext.CurrentPaperID==(int)paperList[i])
						if(i<paperList.Count-1)
							return (int)paperList[i+1];
						else
							return 0;
				}
			}
			return 0;
		}
		/// <summary>
		/// 根据UserContext获得对应的Result
		/// </summary>
		/// <returns></returns>
		public static Result GetResult()
		{
			// Looks up the result row for the current user, flow and paper; when there is none it
			// inserts one with examtime 1 and starttime now and takes the id from ExecuteReturnID,
			// so each call either resumes an attempt or starts one.
			UserContextExam userContext=GetUserContext();
			Result result=new Result(userContext.UID,userContext.FlowID,userContext.CurrentPaperID);
			Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			string sql="select * from Exam_ExamResult where userid=@1 and FlowID=@2 and Paperid=@3";
			ArrayList parameters=new ArrayList();
			parameters.Add(userContext.UID);
			parameters.Add(userContext.FlowID);
			parameters.Add(userContext.CurrentPaperID);
			DataView dv=	database.Query(sql,parameters);
			if(dv.Count>0)
			{
				result.ID=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["id"]);
				result.Score=(decimal)TypeFactoryFacade.GetTypeDecimal().ToObject(dv[0]["score"]);
				result.ExamTime=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["examtime"]);
				result.StartTime=(DateTime)TypeFactoryFacade.GetTypeDate().ToObject(dv[0]["starttime"]);
				result.Finished=(bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dv[0]["Finished"]);
				result.ResultPath=(string)TypeFactoryFacade.GetTypeString().ToObject(dv[0]["resultpath"]);
				result.Questions=(string)TypeFactoryFacade.GetTypeString().ToObject(dv[0]["Questions"]);
				result.PaperItems=GetPaperItems(result.Questions);
			}
			else
			{
				// @4 is appended after the three lookup values already in parameters, so the list
				// order has to match @1 to @4.
				sql="insert into Exam_ExamResult(userid,flowid,paperid,examtime,starttime) values(@1,@2,@3,1,@4)";
				parameters.Add(DateTime.Now);
				result.ID=database.ExecuteReturnID(sql,"SEQ_Exam_ExamResult",parameters);
				result.Score=0;
				result.ExamTime=1;
				result.StartTime=DateTime.Now;
				result.Finished=false;
			}
			return result;
		}

		/// <summary>
		/// Differs from the overload above by reading teacherid, treating an empty score as 0, and
		/// storing the flow's TeacherId on a new row.
		/// </summary>
		public static Result GetResult(ExamFlow examflow)
		{
			UserContextExam userContext=GetUserContext();
			Result result=new Result(userContext.UID,userContext.FlowID,userContext.CurrentPaperID);
			Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			string sql="select * from Exam_ExamResult where userid=@1 and FlowID=@2 and Paperid=@3";
			ArrayList parameters=new ArrayList();
			parameters.Add(userContext.UID);
			parameters.Add(userContext.FlowID);
			parameters.Add(userContext.CurrentPaperID);
			DataView dv=	database.Query(sql,parameters);
			if(dv.Count>0)
			{
				result.ID=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["id"]);
				if(dv[0]["score"]!=null && dv[0]["score"].ToString()!="")
					result.Score=(decimal)TypeFactoryFacade.GetTypeDecimal().ToObject(dv[0]["score"]);
				else
					result.Score=0;
				result.ExamTime=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["examtime"]);
				result.StartTime=(DateTime)TypeFactoryFacade.GetTypeDate().ToObject(dv[0]["starttime"]);
				result.Finished=(bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dv[0]["Finished"]);
				result.ResultPath=(string)TypeFactoryFacade.GetTypeString().ToObject(dv[0]["resultpath"]);
				result.Questions=(string)TypeFactoryFacade.GetTypeString().ToObject(dv[0]["Questions"]);
				result.TeacherId=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["teacherid"]);
				result.PaperItems=GetPaperItems(result.Questions);
			}
			else
			{
				sql="insert into Exam_ExamResult(userid,flowid,paperid,examtime,starttime,teacherid) values(@1,@2,@3,1,@4,@5)";
				parameters.Add(DateTime.Now);
				parameters.Add(examflow.TeacherId);
				result.ID=database.ExecuteReturnID(sql,"SEQ_Exam_ExamResult",parameters);
				result.Score=0;
				result.ExamTime=1;
				result.StartTime=DateTime.Now;
				result.Finished=false;
				result.TeacherId=examflow.TeacherId;
			}
			return result;
		}





		/// <summary>
		/// Each child of the XML root is a paper item with an ID attribute and one child per
		/// question, whose inner text is the question id; an empty string yields an empty list.
		/// Every item costs one query plus one GetQuestion call per question, and an item id that
		/// has no Exam_paperitems row makes dv[0] throw.
		/// </summary>
		private static ArrayList GetPaperItems(string XmlString)
		{
			ArrayList result=new ArrayList();
			if(XmlString!="")
			{
				Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
				XmlDoc xmlDoc=new XmlDoc(XmlString);
				XmlNodeList xmlNodeList=xmlDoc.GetXmlNodeList();
				foreach(XmlNode node in xmlNodeList)
				{
					String selectSql="select title,description,field,weight from Exam_paperitems where id=@1";
					DataView dv=database.Query(selectSql,node.Attributes["ID"].Value);
					PaperItem item=new PaperItem();
					item.ID=Convert.ToInt32(node.Attributes["ID"].Value);
					item.Title=(string)TypeFactoryFacade.GetTypeString().ToObject(dv[0]["title"]);
					item.Description=(string)TypeFactoryFacade.GetTypeString().ToObject(dv[0]["description"]);
					item.Field=(Field)((int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["field"]));
					item.Weight=(int)TypeFactoryFacade.GetTypeInt().ToObject(dv[0]["weight"]);
					foreach(XmlNode innerNode in xmlDoc.GetXmlNodeList(node))
					{
						item.AddQuestion(GetObject.GetQuestion(Convert.ToInt32(innerNode.InnerText)));			
					}
					result.Add(item);
				}
			}
			return result;
		}

		public UserManager ()
		{
		}
	}
}
