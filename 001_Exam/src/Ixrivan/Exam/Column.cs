/*
 * Describes one form field and reads its submitted value from a Context, converting that value by
 * the field's presentation and data type code.
 */
using System.Data;
using Ixrivan.Application;
namespace Ixrivan.Exam
{
	public class Column
	{
		public Column()
		{
		}
		
		private string _name;
		private string _requestName;
		private int _dataType;
		private Presentation _presentation;
		private Table _table;
	
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name=value;
			}
		}

		public string RequestName
		{
			set
			{
				_requestName=value;
			}
		}

		public Presentation Presentation
		{
			set
			{
				_presentation=value;
			}
		}

		public Table Table
		{
			set
			{
				_table=value;
			}
		}

		public int DataType
		{
			set
			{
				_dataType=value;
			}
		}

		/// <summary>
		/// Text-like inputs are converted by data type, YesOrNo always becomes a boolean, and any
		/// other presentation gives null.
		/// </summary>
		public object GetValue(Context ctx)
		{
			switch(_presentation)
			{
				case Presentation.TextBox:
				case Presentation.TextArea:
				case Presentation.CheckBox:
				case Presentation.RadioButon:
				case Presentation.DorpDownList:
				case Presentation.File:
					return GetDataValue(ctx.GetValue(GetKey()));
				case Presentation.YesOrNo:
					return TypeFactoryFacade.GetTypeBoolean().ToObject(ctx.GetValue(GetKey()));
				default:
					return null;
			}
		}
	
		/// <summary>
		/// The "_"+Name default is used only when RequestName was set to ""; if it was never set it
		/// stays null, and null is returned as the key.
		/// </summary>
		private string  GetKey()
		{
			if(_requestName=="")
				return "_"+Name;
			else
				return _requestName;
		}

		private object GetDataValue(object value)
		{
			switch(_dataType)
			{
				//数据库中对应NVARCHAR2的数值
				case 167:
					return TypeFactoryFacade.GetTypeString().ToObject(value);
				case 56:
					return TypeFactoryFacade.GetTypeInt().ToObject(value);
				//数据库中对应DATE的数值
				case 61:
					return TypeFactoryFacade.GetTypeDate().ToObject(value);
				case 	104:
					return TypeFactoryFacade.GetTypeBoolean().ToObject(value);
				// Codes not listed fall back to string conversion.
				default:
					return TypeFactoryFacade.GetTypeString().ToObject(value);
			}
		}
	}
}
