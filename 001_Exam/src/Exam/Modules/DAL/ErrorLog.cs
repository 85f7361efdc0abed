using System;
using System.IO;

namespace Exam.Modules.DAL
{
	/// <summary>
	/// ErrorLog 的摘要说明。
	/// </summary>
	public class ErrorLog
	{
		private static readonly string FILE_NAME=Path.Combine(Path.GetTempPath(),"Examlog.txt");//	私有常量的定义:   导出的路径
		public ErrorLog()
		{
		}

		/// 记录错误信息
        /// <param name=“message”>记录错误信息</param>
		public static void Log (string message)
		{
			StreamWriter sw;									//声明一个流写入类
			// The first call creates the file and writes its message to it.
			if(File.Exists (FILE_NAME))							//如果文件存在就写入信息
			{
				sw = File.AppendText (FILE_NAME);
				// WriteLine("\n") writes a blank line between entries.
				sw.WriteLine("\n");
				sw.WriteLine(System.DateTime.Now.ToString() + message);
				sw.Close ();
			} 
			else
			{
				StreamWriter sw1 = File.CreateText (FILE_NAME);//如果文件不存在时候会创建这个文件
				sw1.WriteLine(System.DateTime.Now.ToString() + message);
				sw1.Close ();
			}
		}


	}
}
