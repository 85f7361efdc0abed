/*
 * Holds configuration values in a Hashtable whose keys are upper-cased on both write and read, so
 * lookups ignore key case.
 */
namespace Ixrivan.Exam.Application
{
	using System;
	using System.Collections;
	using Ixrivan.Cache;

	/// <summary>
	/// 取得系统配置值，将配置信息加载到Hashtable
	/// </summary>
	public class Config:ICachable
	{
		private Hashtable _values;
        /// <summary>
        /// 得到一个配置的对象
        /// </summary>
		public Config()
		{
			_values=new Hashtable();
		}
		public   object this[string key]
		{
			get
			{
				return _values[key.ToUpper()];
			}
			set
			{
				_values[key.ToUpper()]=value;
			}
		}
	}
}
