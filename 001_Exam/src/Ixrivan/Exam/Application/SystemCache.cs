/*
 * Loads exam objects from the database for a cache keyed by category name and object key, with one
 * shared instance reached through GetCache. GetObjCache hands out the per-category Hashtable and
 * creates it on first use. LoadObj routes an upper-cased category name to a loader that builds the
 * object. The OBJECT category supplies templates whose column metadata comes from
 * Exam_ExamSysColumn; the other loaders copy those templates and fill them from their table rows.
 * Paper loading pulls its course and fixed questions back through this cache while the paper is
 * built.
 */
namespace Ixrivan.Exam.Application
{
	using System;
	using System.Collections;
	using System.Data;
	using Ixrivan.Cache;
	using Ixrivan.Configuration;
    using Ixrivan.Core;
    using Ixrivan.Application;
	using Ixrivan.Exam;

	public class SystemCache:ICache
	{
		/// <summary>
		/// The single shared instance. GetCache creates it lazily, and the static ClearCache
		/// replaces it.
		/// </summary>
		private static SystemCache _cache;
		/// <summary>
		/// Maps an upper-case category name to a Hashtable of that category's objects. The field is
		/// static but is reassigned by the constructor, so creating any instance empties every
		/// category.
		/// </summary>
		private static Hashtable _objField;

		public static SystemCache GetCache()
		{
			if(_cache==null)
			{
				_cache=new SystemCache();
			}
			return _cache;
		}//End GetCache()

		/// <summary>
		/// Replacing the instance also runs the constructor, which discards all cached categories
		/// at once.
		/// </summary>
		public static void ClearCache()
		{
			_cache=new SystemCache();
		}//End ClearCache()

		/// <summary>
		/// Drops a whole category. The next request for it gets a new, empty Hashtable from
		/// GetObjCache.
		/// </summary>
		public void ClearCache(string Name)
		{
			if(_objField[Name.ToUpper()]!=null)
			{
				_objField.Remove(Name.ToUpper());
			}
		}//End ClearCache()

		/// <summary>
		/// Removes one entry. The key is matched in upper case, so only entries stored under an
		/// upper-case key are found. Does nothing when the category table has not been created.
		/// </summary>
		public void ClearCache(string Name,object Key)
		{
			if(_objField[Name.ToUpper()]!=null)
			{
				((Hashtable)_objField[Name.ToUpper()]).Remove(Key.ToString().ToUpper());
			}
		}//End

		protected SystemCache()
		{
			_objField=new Hashtable();
		}

        /// <summary>
        /// Creates the category table on first request, so any name gets a non-null Hashtable.
        /// Names that differ only in case share one table.
        /// </summary>
        protected override Hashtable GetObjCache(string Name, IDataContext ctx)
		{
			if(!_objField.Contains(Name.ToUpper()))
			{
				_objField[Name.ToUpper()]=new Hashtable();
			}
			return (Hashtable)_objField[Name.ToUpper()];
		}//End GetObjCache()

		/// <summary>
		/// Unknown category names return null. The key is passed on to the loader, except for
		/// CONFIG, which ignores it and reads the whole configuration table.
		/// </summary>
		protected override ICachable LoadObj(string Name, string Key, IDataContext ctx)
		{
			switch(Name.ToUpper())
			{
				case "OBJECT":
					return this.ObjectLoad(Key);
				case "QUESTION":
					return this.QuestionLoad(Key);
				case "PAPER":
					return this.PaperLoad(Key);
				case "COURSE":
					return this.CourseLoad(Key);
				case "COURSELOCATION":
					return this.CourseLocationLoad(Key);
				case "CONFIG":
					return this.GetConfig();
				default:
					break;
			}//switch()
			return null;
        }//End LoadObj()

		/// <summary>
		/// Builds a blank object of the named kind and attaches its column definitions. An
		/// unrecognised key yields null.
		/// </summary>
		private ICachable ObjectLoad(object Key)
		{
			switch(Key.ToString().ToUpper())
			{
				case "COURSE":
					return this.LoadSysObject(new Course());
				case "CATEGORY":
					return this.LoadSysObject(new Category());
				case "QUESTION":
					return this.LoadSysObject(new Question());
				case "ANSWER":
					return this.LoadSysObject(new Answer());
				case "PAPER":
					return this.LoadSysObject(new Paper());
				case "PAPERITEM":
					return this.LoadSysObject(new PaperItem());
				case "EXAMFLOW":
					return this.LoadSysObject(new ExamFlow());
				case "RESULT":
					return this.LoadSysObject(new Result());
				case "COURSELOCATION":
					return this.LoadSysObject(new CourseLocation());
				default:
					break;
			}//switch()
			return null;
        }//End ObjectLoad()


		/// <summary>
		/// Each Exam_ExamSysColumn row whose objname equals the object's ObjectName becomes one
		/// Column with its name, request name, presentation and data type. With no matching rows,
		/// the object is returned without columns.
		/// </summary>
		private ICachable LoadSysObject(Table obj)
		{
			Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			DataView dataView=database.Query("select * from Exam_ExamSysColumn where objname='"+obj.ObjectName.Replace("'","''")+"'");
			for(int i=0;i<dataView.Count;i++)
			{
				Column column=new Column() ;
                column.Name = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[i]["name"]);
                column.RequestName = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[i]["RequestName"]);
				column.Presentation=(Presentation)TypeFactoryFacade.GetTypeInt().ToObject(dataView[i]["Presentation"]);
				column.DataType=(int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[i]["DataType"]);
				obj.AddColumn(column);
			}

			return obj;
		}

		private ICachable QuestionLoad(object ID)
		{
			// This first copy is what comes back when no question row matches. In that case it has
			// no ID or row values set.
			Question question=new Question((Question)GetObject.GetObj("question"));
			Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			DataView dataView=database.Query("select * from Exam_Question where id="+Convert.ToInt32(ID));
			if(dataView.Count>0)
			{
                // The field column picks the Question subclass, each built from a copy of the
                // question template. A field value not listed here gives a plain Question.
                switch ((Field)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["field"]))
				{
					case Field.ChoiceOnly:
						question=new ChoiceOnly((Question)GetObject.GetObj("question"));
						break;
					case Field.ChoiceMulti:
						question=new ChoiceMulti((Question)GetObject.GetObj("question"));
						break;
					case Field.FillBlank:
						question=new FillBlank((Question)GetObject.GetObj("question"));
						break;
					case Field.TrueOrFalse:
						question=new TrueOrFalse((Question)GetObject.GetObj("question"));
						break;
					case Field.Subject:
						question=new Subject((Question)GetObject.GetObj("question"));
						break;
					default:
						question=new Question((Question)GetObject.GetObj("question"));
						break;
				}
                question.ID = Convert.ToInt32(ID);
                question.CourseID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["courseid"]);
                question.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["title"]);
                question.Field = (Field)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["field"]);
                question.CategoryID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["categoryID"]);
                question.Permutation = (Permutation)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["Permutation"]);
                question.Record = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["record"]);
                question.Right = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["right"]);
                question.CurrentRate = (decimal)TypeFactoryFacade.GetTypeDecimal().ToObject(dataView[0]["currentRate"], dataView[0]["baseRate"]);
                question.BaseRate = (decimal)TypeFactoryFacade.GetTypeDecimal().ToObject(dataView[0]["baseRate"]);
                question.Visible = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[0]["visible"]);
                question.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["xorder"]);
				
				Answer answer=(Answer)GetObject.GetObj("answer");
				
				// Answers to choice questions are ordered by a fresh NewID() in each query, so
				// their order is shuffled every time a question is loaded here. Other kinds of
				// question keep their answers in xorder.
				if(question.GetType()==typeof(ChoiceOnly) || question.GetType()==typeof(ChoiceMulti))
				{
                    dataView = database.Query("select NewID() RandomID,* from Exam_Answer where questionID=" + question.ID + " order by RandomID");
				}
				else
				{
                    dataView = database.Query("select * from Exam_Answer where questionID=" + question.ID + " order by xorder");
				}

				for(int j=0;j<dataView.Count;j++)
				{
					// Each answer starts as a new copy of the answer template before its row
					// values are set.
					Answer answer1=new Answer(answer);
                    answer1.ID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[j]["id"]);
                    answer1.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[j]["title"]);
                    answer1.IsAnswer = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[j]["isanswer"]);
                    answer1.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[j]["xorder"]);

					question.AddAnswer(answer1);
				}
				return question;
			}
			return question;
		}

		private ICachable PaperLoad(object ID)
		{
			Paper paper=new Paper((Paper)GetObject.GetObj("paper"));
			paper.ID=Convert.ToInt32(ID);
			Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			DataView dataView=database.Query("select * from Exam_Paper where id="+paper.ID);
			if(dataView.Count>0)
			{
                int courseid = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["courseid"]);
				// The course is fetched through GetObject.GetCourse, which means the COURSE
				// category of this same cache.
				paper.Course=GetObject.GetCourse(courseid);				
                paper.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["title"]);
                paper.ExamTime = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["examtime"]);
                paper.IsListening = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[0]["islistening"]);
                paper.MediaSrc = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["media"]);
                paper.PointSystem = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["pointsystem"]);
                paper.Destination = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["destination"], 60);
                paper.Visible = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[0]["visible"]);
                paper.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["xorder"]);

				PaperItem paperItem=(PaperItem)GetObject.GetObj("paperitem");
                dataView = database.Query("select * from Exam_paperitems where paperid=" + paper.ID + " order by xorder");
				for(int i=0;i<dataView.Count;i++)
				{
					PaperItem paperItem1=new PaperItem(paperItem);
                    paperItem1.ID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[i]["id"]);
                    paperItem1.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[i]["title"]);
                    paperItem1.Field = (Field)TypeFactoryFacade.GetTypeInt().ToObject(dataView[i]["field"]);
                    paperItem1.Weight = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[i]["weight"]);
                    paperItem1.Description = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[i]["description"]);
                    paperItem1.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[i]["xorder"]);
                    paperItem1.IsRandom = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[i]["israndom"]);
                    paperItem1.QuestionString = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[i]["questions"]);
					
					paper.AddPaperItem(paperItem1);
				
					// QuestionString holds either category draws for a random item or a
					// comma-separated list of question IDs for a fixed one. An empty string leaves
					// the item without questions.
					if(paperItem1.QuestionString!="")
					{
						if(paperItem1.IsRandom)
						{
							//随机试卷
							if(paperItem1.QuestionString.IndexOf('#')!=-1)
							{
								// The format is categoryID#count pairs separated by ';'. Example:
								// '3#5;7#2' adds RandomItem(3,5) and RandomItem(7,2). A random
								// item whose string has no '#' gets no category items.
								foreach(string str in paperItem1.QuestionString.Split(';'))
								{
									string[] ss=str.Split('#');
									int cid=Convert.ToInt32(ss[0]);
									int cnum=Convert.ToInt32(ss[1]);
									paperItem1.AddCategoryItem(new RandomItem(cid,cnum));
								}
							}
						}
						else
						{
							//固定试卷
							string[] items=paperItem1.QuestionString.Split(',');

							// Example: '12,15,20' loads questions 12, 15 and 20, in that order,
							// through the QUESTION category of the shared instance.
							for(int j=0;j<items.Length;j++)
							{
								//LoadQuestion
								paperItem1.AddQuestion((Question)_cache.GetObj("QUESTION",items[j]));
							}//End For
						}//fixed or random paper


					}//End QuestionString
				}
				return paper;
			}
			// A missing paper row yields null. The question, course and location loaders return a
			// partly filled object instead.
			return (null);
		}//End PaperLoad()

		private ICachable CourseLoad(object ID)
		{
			Course course=new Course((Course)GetObject.GetObj("course"));
			course.ID=Convert.ToInt32(ID);
            // ID 0 stands for an 'all types' entry with XOrder -1 and is built without a database
            // query.
            if (course.ID == 0)
            {
				course.Title="所有类型";
				course.XOrder=-1;
                return course;
            }//End if()

			Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
			DataView dataView=database.Query("select * from Exam_Course where id="+course.ID);
			if(dataView.Count>0)
			{
				course.Title=(string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["title"]);
				course.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["xorder"]);
			}
			return course;
		}//End CourseLoad

		private ICachable CourseLocationLoad(object ID)
		{
			CourseLocation courseLocation=new CourseLocation((CourseLocation)GetObject.GetObj("CourseLocation"));
			courseLocation.ID=Convert.ToInt32(ID);
			// As with courses, ID 0 gives the 'all types' entry with XOrder -1 without touching
			// the database.
			if(courseLocation.ID==0)
			{
				courseLocation.Title="所有类型";
				courseLocation.XOrder=-1;
				return courseLocation;
			}//End if()

			Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            DataView dataView = database.Query("select * from Exam_CourseLocation where id=" + courseLocation.ID);
            if (dataView.Count > 0)
            {
                courseLocation.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["title"]);
                courseLocation.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["xorder"]);
            }
			return courseLocation;
		}//End CourseLocationLoad
        
		/// <summary>
		/// Reads every key/value row into a new Config. The indexer upper-cases the keys, so rows
		/// whose keys differ only in case overwrite each other and the later row wins.
		/// </summary>
		public Config GetConfig()
		{
			Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            DataView dataView = database.Query("select [key],[value] from Exam_ExamConfig");
            Config config = new Config();
            for(int i=0;i<dataView.Count;i++){
                config[dataView[i]["key"].ToString()]=dataView[i]["value"];
            }
			return config;
		}//End GetConfig

        /// <summary>
        /// Picks one visible question at random by ordering on NewID(). A non-empty condition is
        /// appended after 'and', so it is expected to be a bare where fragment like the output of
        /// ExamCommon.GetFilterCondition.
        /// </summary>
        public Question GetRandomQuestion(string condition)
        {
            Question question;
            Ixrivan.DB.Database database=DatabaseFactory.GetDatabase(DatabaseFactory.MainHRID);
            if(condition!=""){
                condition="and "+condition;
            }
            DataView dataView = database.Query("select top 1 NewID() RandomID,* from Exam_Question where visible=1 " + condition + " order by RandomID");
            if (dataView.Count > 0)
            {
                // Unlike QuestionLoad, this switch has no Subject case, so a Subject row becomes a
                // plain Question.
                switch ((Field)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["field"]))
                {
                    case Field.ChoiceOnly:
                        question = new ChoiceOnly((Question)GetObject.GetObj("question"));
                        break;
                    case Field.ChoiceMulti:
                        question = new ChoiceMulti((Question)GetObject.GetObj("question"));
                        break;
                    case Field.FillBlank:
                        question = new FillBlank((Question)GetObject.GetObj("question"));
                        break;
                    case Field.TrueOrFalse:
                        question = new TrueOrFalse((Question)GetObject.GetObj("question"));
                        break;
                    default:
                        question = new Question((Question)GetObject.GetObj("question"));
                        break;
                }
                // The ID is taken from the row, because the question was not requested by ID.
                question.ID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["id"]);
                question.CourseID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["courseid"]);
                question.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[0]["title"]);
                question.Field = (Field)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["field"]);
                question.CategoryID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["categoryID"]);
                question.Permutation = (Permutation)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["Permutation"]);
                question.Record = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["record"]);
                question.Right = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["right"]);
                question.CurrentRate = (decimal)TypeFactoryFacade.GetTypeDecimal().ToObject(dataView[0]["currentRate"], dataView[0]["baseRate"]);
                question.BaseRate = (decimal)TypeFactoryFacade.GetTypeDecimal().ToObject(dataView[0]["baseRate"]);
                question.Visible = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[0]["visible"]);
                question.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[0]["xorder"]);

                Answer answer = (Answer)GetObject.GetObj("answer");

                if (question.GetType() == typeof(ChoiceOnly) || question.GetType() == typeof(ChoiceMulti))
                {
                    dataView = database.Query("select NewID() RandomID,* from Exam_Answer where questionID=" + question.ID + " order by RandomID");
                }
                else
                {
                    dataView = database.Query("select * from Exam_Answer where questionID=" + question.ID + " order by xorder");
                }

                for (int j = 0; j < dataView.Count; j++)
                {
                    Answer answer1 = new Answer(answer);
                    answer1.ID = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[j]["id"]);
                    answer1.Title = (string)TypeFactoryFacade.GetTypeString().ToObject(dataView[j]["title"]);
                    answer1.IsAnswer = (bool)TypeFactoryFacade.GetTypeBoolean().ToObject(dataView[j]["isanswer"]);
                    answer1.XOrder = (int)TypeFactoryFacade.GetTypeInt().ToObject(dataView[j]["xorder"]);

                    question.AddAnswer(answer1);
                }
                return question;
            }
            // With no matching question, a bare Question is returned rather than a copy of the
            // template.
            return new Question();
        }
    }//End class define()
}
