/*
 * Turns bracket markup into HTML through a fixed sequence of regex passes over one string, and
 * finishes by turning CRLF pairs into <BR>. SafeImgSrc screens image URLs by scheme and escapes
 * them, and both the image pass here and WebRunning.imgUBB use it.
 */
using System;
using System.Text.RegularExpressions;
namespace Ixrivan.Exam.Application
{
	public class UBB
	{
		public UBB()
		{
			
		}
		/// <summary>
		/// 解析UBB
		/// </summary>
		/// <param name="sDetail"></param>
		/// <returns></returns>
		public static string UBBToHTML(string sDetail)   
		{   
			// Every pass finds a match, replaces all identical copies of its text at once with
			// String.Replace, then calls NextMatch, which keeps scanning the unmodified original;
			// a later match whose text was already replaced simply finds nothing.
			Regex r;   
			Match m;   
			//解析[b]   
			r = new Regex(@"(\[b\])([ \S\t]*?)(\[\/b\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<B>"+m.Groups[2].ToString()+"</B>");   
				m=m.NextMatch();   
			}   
			//解析[i]   
			r = new Regex(@"(\[i\])([ \S\t]*?)(\[\/i\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<I>"+m.Groups[2].ToString()+"</I>");   
				m=m.NextMatch();   
			}   

			//解析[u]   
			r = new Regex(@"(\[u\])([ \S\t]*?)(\[\/u\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<U>"+m.Groups[2].ToString()+"</U>");   
				m=m.NextMatch();   
			}   

			//解析[indent]   
			r = new Regex(@"(\[indent\])([ \S\t]*?)(\[\/indent\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<BLOCKQUOTE>"+m.Groups[2].ToString()+"</BLOCKQUOTE>");   
				m=m.NextMatch();   
			}   

			//解析[p]   
			r = new Regex(@"((\r\n)*\[p\])(.*?)((\r\n)*\[\/p\])",RegexOptions.IgnoreCase|RegexOptions.Singleline);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<P class=\"pstyle\">"+m.Groups[3].ToString()+"</P>");   
				m=m.NextMatch();   
			}   

			//解析[sup]   
			r = new Regex(@"(\[sup\])([ \S\t]*?)(\[\/sup\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<SUP>"+m.Groups[2].ToString()+"</SUP>");   
				m=m.NextMatch();   
			}   

			//解析[sub]   
			r = new Regex(@"(\[sub\])([ \S\t]*?)(\[\/sub\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<SUB>"+m.Groups[2].ToString()+"</SUB>");   
				m=m.NextMatch();   
			}   

			//解析[size]1-7   
			r = new Regex(@"(\[size=([1-7])\])([ \S\t]*?)(\[\/size\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<FONT SIZE="+m.Groups[2].ToString()+">"+m.Groups[3].ToString()+"</FONT>");   
				m=m.NextMatch();   
			}   

			//解析[color=#123123]   
			r = new Regex(@"(\[color=(#?[0-9A-Za-z]+)\])([ \S\t]*?)(\[\/color\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<FONT COLOR="+m.Groups[2].ToString()+">"+m.Groups[3].ToString()+"</FONT>");   
				m=m.NextMatch();   
			}   

			//解析[font=楷体 gb2312]   
			r = new Regex(@"(\[font=([\S]+)\])([ \S\t]*?)(\[\/font\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<FONT FACE="+m.Groups[2].ToString()+">"+m.Groups[3].ToString()+"</FONT>");   
				m=m.NextMatch();   
			}   

			//解析[img]   
			r = new Regex(@"(\[img\])([ \S\t]*?)(\[\/img\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				// A URL whose scheme SafeImgSrc rejects yields an IMG with an empty src.
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<IMG border=0 src=\""+SafeImgSrc(m.Groups[2].ToString())+"\">");   
				m=m.NextMatch();   
			}   

			//解析[align=center]   
			r = new Regex(@"(\[align=([\S]+)\])([ \S\t]*?)(\[\/align\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<P align="+m.Groups[2].ToString()+">"+m.Groups[3].ToString()+"</P>");   
				m=m.NextMatch();   
			}   

			//解析[H=1-6]   
			r = new Regex(@"(\[H=([1-6])\])([ \S\t]*?)(\[\/H\])",RegexOptions.IgnoreCase);   
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<H"+m.Groups[2].ToString()+">"+m.Groups[3].ToString()+"</H"+m.Groups[2].ToString()+">");   
				m=m.NextMatch();   
			}   

			//解析list   
			string tmpvalue;   
			Regex r2;   
			Match m2;   
			// Group 3 is the optional type letter (empty gives TYPE=""), group 4 the title after
			// [list], group 5 the [*] lines, each of which must end in CRLF, so this pass must
			// come before the <BR> replacement.
			r = new Regex(@"("+@"\["+@"list(=(A|a|I|i| ))?"+@"\]"+@"([ \S\t]*)\r\n)((\["+@"\*"+@"\]([ \S\t]*\r\n))*?)(\["+@"\/"+@"list\])",RegexOptions.IgnoreCase);    
			m = r.Match(sDetail);    

			while(m.Success)    
			{    
				tmpvalue=m.Groups[5].ToString();    
				r2=new Regex(@"\["+@"\*\]([ \S\t]*\r\n?)",RegexOptions.IgnoreCase);    
				m2=r2.Match(tmpvalue);    
				while(m2.Success)    
				{    
					// "[*]one\r\n" becomes "<LI>one\r\n", whose break later turns into <BR>.
					tmpvalue=tmpvalue.Replace(m2.Groups[0].ToString(),"<LI>"+m2.Groups[1]);    
					m2=m2.NextMatch();    
				}     
				sDetail=sDetail.Replace(m.Groups[0].ToString(),"<UL TYPE=\""+m.Groups[3].ToString()+"\""+
					"><B>"+m.Groups[4].ToString()+"</B>"+tmpvalue+"</UL>");    
				m=m.NextMatch();    
			}    

			// A line opened by &nbsp; entities or full-width spaces gets <BR> plus exactly two
			// full-width spaces before its first word; this pass also needs the CRLF, so it runs
			// before the final replacement.
			r = new Regex(@"(\r\n((&nbsp;)|　)+)(?<正文>\S+)",RegexOptions.IgnoreCase);
			m = r.Match(sDetail);   
			while(m.Success)   
			{   
				sDetail = sDetail.Replace(m.Groups[0].ToString(),"<BR>　　"+m.Groups["正文"].ToString());   
				m=m.NextMatch();   
			}   
 
			sDetail=sDetail.Replace("\r\n", "<BR>");
			return(sDetail);   
		}       

		/// <summary>
		/// Text before a colon counts as a scheme only when no '/', '?' or '#' comes before it, and
		/// any scheme other than http, https or ftp, compared in lower case, gives "";
		/// "javascript:x" gives "", while "img/a:b.png" passes as a relative path.
		/// </summary>
		internal static string SafeImgSrc(string url)
		{
			string u = url.Trim();
			int colon = u.IndexOf(':');
			int sep = u.IndexOfAny(new char[]{'/','?','#'});
			if(colon >= 0 && (sep < 0 || colon < sep))
			{
				string scheme = u.Substring(0, colon).ToLowerInvariant();
				if(scheme != "http" && scheme != "https" && scheme != "ftp") return "";
			}
			// & is replaced first so the & in the entities added after it is not escaped a second
			// time.
			return u.Replace("&","&amp;").Replace("\"","&quot;").Replace("<","&lt;").Replace(">","&gt;");
		}
	}
}
