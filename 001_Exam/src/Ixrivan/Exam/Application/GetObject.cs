/*
 * Central lookup for exam objects held in the SystemCache singleton. Questions, papers, courses,
 * configuration and template objects are fetched by category name and key. Exam flows are the
 * exception: each call builds a new ExamFlow from a cached template and reads its row and paper
 * list straight from the database. The overload that takes a user context first picks the earliest
 * active flow when the user is not bound to one.
 */
namespace Ixrivan.Exam.Application
{
	using System;
	using Ixrivan.Cache;
	using Ixrivan.Application;

	/// <summary>
	/// 获取对象的多种方式集中在此类统一维护。
	/// </summary>
	public class GetObject
	{
        /// <summary>
        /// 通用的对象方式
        /// </summary>
        /// <param name="objName"></param>
        /// <returns></returns>
        public static ICachable GetObj(string objName)
        {
            // Template objects live under the OBJECT category. GetExamFlow and the SystemCache
            // loaders copy them before setting values.
            return ((SystemCache)SystemCache.GetCache()).GetObj("OBJECT", objName);
        }

		/// <summary>
		/// 根据对象ID获取题目。
		/// 该ID必须存在。
		/// </summary>
		/// <param name="ID">题目ID</param>
		/// <returns>试题对象的副本</returns>
		public static Question GetQuestion(int ID)
		{
			return (Question)((SystemCache)SystemCache.GetCache()).GetObj("QUESTION",ID.ToString());
		}

		/// <summary>
		/// 根据对象ID获取试卷。
		/// 该ID必须存在。
		/// </summary>
		/// <param name="ID">试卷ID</param>
		/// <returns>试卷对象的副本</returns>
		public static Paper GetPaper(int ID)
		{
			return (Paper)((SystemCache)SystemCache.GetCache()).GetObj("PAPER",ID.ToString());
		}//End GetPaper()

		/// <summary>
		/// 根据对象ID获取类别。
		/// 该ID必须存在。
		/// </summary>
		/// <param name="ID">类别ID</param>
		/// <returns>副本</returns>
		public static Course GetCourse(int ID)
		{
			// The mixed-case name works because SystemCache upper-cases category names in both
			// GetObjCache and LoadObj.
			return (Course)((SystemCache)SystemCache.GetCache()).GetObj("Course",ID.ToString());
		}//End GetCourse()

        /// <summary>
        /// 取得系统对象配置
        /// </summary>
        /// <returns></returns>
        public static Config GetConfig()
        {
            // The CONFIG loader ignores the key, so an empty string is passed.
            return (Config)((SystemCache)SystemCache.GetCache()).GetObj("Config","");
        }

		/// <summary>
		/// 取得考试系统配置项
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public static object GetConfigValue(string key)
		{
			// Returns null when the key is absent, because the Config indexer reads a Hashtable.
			return ((Config)((SystemCache)SystemCache.GetCache()).GetObj("Config",""))[key];
		}


		/// <summary>
		/// 根据对象ID获取考试版本。
		/// 该ID必须存在。
		/// 每次New一个。
		/// </summary>
		/// <param name="ID">考试ID</param>
		/// <returns>返回副本</returns>
		public static ExamFlow GetExamFlow(int ID)
		{
			// Starts from a copy of the ExamFlow template, so the template itself is not filled
			// in. If no row matches ID, the flow comes back with only ID set on top of the
			// template values.
			ExamFlow examFlow=new ExamFlow((ExamFlow)GetObj("ExamFlow"));
			Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			System.Data.DataView dataView=database.Query("select * from Exam_ExamFlow where id="+ID);
			examFlow.ID=ID;
			if(dataView.Count>0)
			{
                examFlow.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["title"]);
                examFlow.State = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[0]["state"]);
                examFlow.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["xorder"]);
				examFlow.ExamReason=(string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["examreason"]);
				examFlow.ExamRule=(string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["examrule"]);
				examFlow.ExamVersion=(string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["examversion"]);
				examFlow.TeacherId=(int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["teacherid"]);
				examFlow.MsgInfo=(string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["msginfo"]);

				// A database null turns into an empty string through ToString, so a missing
				// showmsg becomes false and a missing passscore becomes 0 without going through
				// the type converters.
				if(dataView[0]["showmsg"].ToString()=="")
				{
					examFlow.ShowMsg=false;
				}
				else
				{
					examFlow.ShowMsg=(bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[0]["showmsg"]);
				}

				if(dataView[0]["passscore"].ToString()=="")
				{
					examFlow.PassScore=0;
				}
				else
				{
					examFlow.PassScore=Convert.ToDouble(TypeFactoryFacade.GetTypeDecimal().ToObject(dataView[0]["passscore"]));
				}

				//取试卷组
                dataView = database.Query("select paperid from Exam_FlowItems where flowID=" + ID + " order by xorder");
				// Paper IDs are appended in the xorder of Exam_FlowItems, which is the order
				// AddPaperID receives them in.
				for(int i=0;i<dataView.Count;i++)
				{
					examFlow.AddPaperID(Convert.ToInt32(dataView[i]["paperid"]));
				}
			}
			return examFlow;
		}//End GetExamFlow()




		/// <summary>
		/// 按照条件取得考试
		/// </summary>
		/// <param name="uctx"></param>
		/// <returns></returns>
		public static ExamFlow GetExamFlow(UserContextExam uctx)
		{
			// When the user has no bound flow, FlowID is replaced by the first flow with state=1,
			// taking the lowest xorder and then the lowest id. A DBNull result leaves FlowID
			// unchanged.
			if(!uctx.IsBindFlow)
			{
				//取第一个生效的试卷
				Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
				object flowID=database.QueryScalar("select top 1 id from Exam_examflow where state=1 order by xorder,id");
                if (flowID != System.DBNull.Value)
				{
					uctx.FlowID=Convert.ToInt32(flowID);
				}
			}
			return GetExamFlow(uctx.FlowID);
		}
	}
}
