namespace Ixrivan.Exam.Application
{
	using System;
	using System.Web.UI;
	
	/// <summary>
	/// 调用窗口提示信息的辅助类。
    /// 有利于扩展、修改。
	/// </summary>
	public class Information
	{
        /// <summary>
        /// 在客户端显示信息
        /// </summary>
        /// <param name="page"></param>
        /// <param name="msg"></param>
        /// <param name="information"></param>
		public static void ShowMessage(Page page,string msg,Info information)
		{
			if(msg.IndexOf("\r\n")!=-1)
			{
				msg=msg.Substring(0,msg.IndexOf("\r\n"));
			}
			msg=msg.Replace("'","\\'");
			switch(information)
			{
				case Info.Message:
					page.ClientScript.RegisterStartupScript(page.GetType(),"js",String.Format("<script language=javascript>showMsg('{0}');</script>",msg));		
					break;
				case Info.Alarm:
					page.ClientScript.RegisterStartupScript(page.GetType(),"js",String.Format("<script language=javascript>showAlarm('{0}');</script>",msg));
					break;
				default:
					page.ClientScript.RegisterStartupScript(page.GetType(),"js","<script language=javascript>alert('"+msg+"');</script>");
					break;
			}//End Switch

		}//End ShowMessage()

		/// <summary>
		/// Information.Alarm方式
		/// </summary>
		/// <param name="page"></param>
		/// <param name="msg"></param>
		public static void Alarm(Page page,string msg)
		{
			ShowMessage(page,msg,Info.Alarm);
		}//End Alarm()
		
		/// <summary>
		/// Information.Message 方式
		/// </summary>
		/// <param name="page"></param>
		/// <param name="msg"></param>
		public static void Message(Page page,string msg)
		{
			ShowMessage(page,msg,Info.Message);
		}//End Message()

		/// <summary>
		/// Information.Alert的方式
		/// </summary>
		/// <param name="page"></param>
		/// <param name="msg"></param>
		public static void Alert(Page page,string msg)
		{
			ShowMessage(page,msg,Info.Alert);
		}//End Alert()
	}//End Class()
}
