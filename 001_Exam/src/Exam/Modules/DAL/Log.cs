using System;
using System.IO;

namespace Exam.Modules.DAL
{
	/// <summary>
	/// Log 的摘要说明。
	/// </summary>
	public class Log
	{
		private const string  Login_NAME="c:\\Examlogin.txt";

		public Log()
		{
		}
		//记录学生登陆情况
		public static void Exam_Log (string message)
		{
			StreamWriter sw;
			// As in ErrorLog.Log, the first call creates the file and records the first login.
			if(File.Exists (Login_NAME))
			{
				sw = File.AppendText (Login_NAME);
				sw.WriteLine("\n");
				// The message is written into the sentence as the student ID.
				sw.WriteLine("ID号为:"+message+"的学生于"+System.DateTime.Now.ToString()+"登陆过系统");
				sw.Close ();
			} 
			else
			{
				StreamWriter sw1 = File.CreateText (Login_NAME);
				sw1.WriteLine("ID号为:"+message+"的学生于"+System.DateTime.Now.ToString()+"登陆过系统");
				sw1.Close ();
			}
		}
	}
}
