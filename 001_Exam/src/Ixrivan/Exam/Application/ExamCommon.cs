/*
 * Shared helpers for the exam engine. One compares two ArrayLists as unordered collections,
 * counting duplicates. The other turns a semicolon-separated filter string into an SQL where
 * fragment.
 */
namespace Ixrivan.Exam.Application
{
	using System;
	using System.Collections;

	/// <summary>
	/// 考试引擎的公共处理类。
	/// </summary>
	public class ExamCommon
	{
		/// <summary>
		/// 比较两个一维数组是否相等。
        /// 完全相等返回true。
		/// </summary>
		/// <param name="a">数组一。</param>	
		/// <param name="b">数组二。</param>
		/// <returns>true or false</returns>
		public static bool CompareArrayList(ArrayList a,ArrayList b)
		{
			if(a.Count != b.Count) return false;

			int count=0;
			// Works on a copy of b, so the caller's list is left as it was. Each match is removed
			// from the copy, so one element of b can satisfy only one element of a. Example:
			// a=[1,1,2] and b=[1,2,2] give a count of 2, not 3, so the result is false.
			ArrayList c = new ArrayList(b);
			for(int i=0;i<a.Count;i++)
			{
				for(int j=0;j<c.Count;j++)
				{
					if(a[i].Equals(c[j]))
					{
						count++;
						c.RemoveAt(j);
						break;
					}
				}
			}

			if(count==a.Count)
				return true;
			return false;
		}

        /// <summary>
        /// 取得过滤条件转成sql语言
        /// </summary>
        /// <param name="EncodeStr"></param>
        /// <returns></returns>
        public static string GetFilterCondition(string EncodeStr)
        {
            if ((EncodeStr == null) || (EncodeStr == ""))
            {
                return "";
            }

            //解码
            string sqlWhere = "";
            // Each ';'-separated item is 'col#value' for equality, 'col@value' for a like match,
            // or raw SQL that is appended as it is. Empty values and empty items are skipped, and
            // the remaining terms are joined with ' and '. Example: 'title@abc;state#1;id>5'
            // becomes title like N'%abc%' and state='1' and id>5.
            string[] EncodeItems = EncodeStr.Split(';');
            int whereIndex = 0;
            for (int i = 0; i < EncodeItems.Length; i++)
            {
                if (EncodeItems[i].IndexOf("#") != -1)//is code
                {
                    string[] ss = (EncodeItems[i]).Split('#');
                    // Only the text between the first and second '#' is used. An item that holds
                    // both '#' and '@' is handled by this branch.
                    if (ss[1] != "")
                    {
                        if (whereIndex > 0)
                        {
                            sqlWhere += " and ";
                        }
                        sqlWhere += ss[0] + "='" + ss[1].Replace("'", "''") + "'";
                        whereIndex++;
                    }
                }
                else if (EncodeItems[i].IndexOf("@") != -1)//is code
                {
                    string[] ss = (EncodeItems[i]).Split('@');
                    if (ss[1] != "")
                    {
                        if (whereIndex > 0)
                        {
                            sqlWhere += " and ";
                        }
                        sqlWhere += ss[0] + " like N'%" + ss[1].Replace("'", "''") + "%'";
                        whereIndex++;
                    }
                }
                else if (EncodeItems[i] != "")
                {
                    if (whereIndex > 0)
                    {
                        sqlWhere += " and ";
                    }
                    sqlWhere += EncodeItems[i];
                    whereIndex++;
                }
            }

            return sqlWhere;
        }
	}

    
}
