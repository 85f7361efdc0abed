/*
 * Stateless text helpers for exam pages, covering answer and image markup, width-limited
 * truncation, label lookups and Chinese numerals; only imgUBB reaches outside this class, through
 * UBB.SafeImgSrc.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
namespace Ixrivan
{
	/// <summary>
	/// 完成一些常用操作。
	/// </summary>
	public class WebRunning
	{
		public WebRunning()
		{
		}
		/// <summary>
		/// 去掉所有UBB代码
		/// </summary>
		/// <param name="strUBB">strUBB</param>
		/// <returns>strUBB</returns>
		public  string StripUBB(string strUBB)   
		{
			// [answer] blocks become underlined text padded by spaces, and then every remaining
			// bracketed token is removed; "a[answer]b[/answer]" gives "a<U> b </U>".
			Regex r;   
			Match m;   
			
			//解析[Answer]   
			r = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);   
			m = r.Match(strUBB);   
			while(m.Success)   
			{   
				strUBB = strUBB.Replace(m.Groups[0].ToString(),"<U> "+m.Groups[2].ToString()+" </U>");   

				m=m.NextMatch();   
			}   
			
			r = new Regex(@"\[.+?\]", RegexOptions.IgnoreCase); 
			return(r.Replace(strUBB, ""));   
		} 
		/// <summary>
		/// str：    将要截取的字符串参数
		///  length： 截取的长度
		/// </summary>
		/// <param name="str"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public string  Substring(string str, int length)
		{
			// i counts display width, with any char above 127 counted as 2, and j counts the chars
			// kept; at length 5, "ab中文c" reaches 6 at 文 and becomes "ab中...", with the ellipsis
			// going past the limit.
			int i = 0, j = 0;
			char[] ch = str.ToCharArray();
			foreach(char c in ch)
			{
				if (c > 127)
					i += 2;
				else
					i++;

				if (i > length)
				{
					str = str.Substring(0, j) + "...";
					break;
				}
				j++;
			}
			return str;
		} 

		public string Permutation(string permutation)
		{
			switch(permutation)
			{
				case "0":
					return "自动排列";
				case "1":
					return "横向排列";
				case "2":
					return "纵向排列";
				default:
					return "自动排列";
			}
		}

		public string GetFieldName(int fieldID)
		{
			switch(fieldID)
			{
				case 2:
					return "单选题";
				case 3:
					return "多选题";
				case 1:
					return "填空题";
				case 4:
					return "判断题";
				default:
					return "未知题型";
			}
		}

		public ArrayList GetAnswer(string sDetail)
		{
			// Because the text is lower-cased first, every answer comes back in lower case, in
			// order of appearance.
			sDetail=sDetail.ToLower();
			Regex r;   
			Match m; 
			ArrayList answers=new ArrayList();
			//解析[Answer]   
			r = new Regex(@"(\[answer\])([ \S\t]*?)(\[\/answer\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{
				answers.Add(m.Groups[2].ToString());
				m=m.NextMatch();   
			}   
			return answers;
		}

		public string imgUBB(string sDetail)   
		{
			Regex r;   
			Match m;   
			//解析[img]   
			r = new Regex(@"(\[img\])([ \S\t]*?)(\[\/img\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<IMG width=15 height=15 border=0 src=\""+Ixrivan.Exam.Application.UBB.SafeImgSrc(m.Groups[2].ToString())+"\">");   
				m=m.NextMatch();   
			}   
			return sDetail;
		}

		public static string NumberCN(int num)
		{
			// 105 gives 一百零五, 115 gives 一百一十五 (the 一 is added for 10 to 19 after a hundred), 25
			// gives 二十五, 10 gives 十 because a tens digit of 1 is left out, and 0 gives an empty
			// string.
			if(num>=100)
			{
				int rest=num%100;
				string hundreds=NumberCN(num/100)+"百";
				if(rest==0)
					return hundreds;
				if(rest<10)
					return hundreds+"零"+CastCN(rest);
				return hundreds+(rest<20?"一":"")+NumberCN(rest);
			}
			int tens=num/10;
			int residual=num%10;
			string result=tens>1?CastCN(tens):"";
			if(tens>0)
				result+="十";
			result+=CastCN(residual);
			return result;
		}
		/// <summary>
		/// Digits outside 1 to 9 give "", which NumberCN relies on to drop a zero ones digit.
		/// </summary>
		private static string CastCN(int i)
		{
			switch (i)
			{
				case 1:
					return "一";
				case 2:
					return "二";
				case 3:
					return "三";
				case 4:
					return "四";
				case 5:
					return "五";
				case 6:
					return "六";
				case 7:
					return "七";
				case 8:
					return "八";
				case 9:
					return "九";
				default:
					return "";
			}
		}
	}
}
