/*
 * Looks up request values by name and lets parameters set in code override the HttpRequest; keys
 * are upper-cased, and a missing name yields "".
 */
using System;
using System.Collections;
using System.Web;
namespace Ixrivan.Exam
{
	public class Context
	{
		private HttpRequest _request;
		private Hashtable _parameters=new Hashtable();
		public Context(HttpRequest Request)
		{
			_request=Request;
		}

		public object GetValue(string s)
		{
			if(_parameters!=null && _parameters.ContainsKey(s.ToUpper()))
				return _parameters[s.ToUpper()];
			if(_request[s]!=null)
				return _request[s];
			return "";
		}

		public void SetParameter(string s,object o)
		{
			_parameters[s.ToUpper()]=o;
		}
	}
}
