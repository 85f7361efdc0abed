/*
 * Holds one user's exam session state: id, login name, display name, permission role, whether a
 * flow is bound, the flow id and the paper currently being taken. It is plain data with no logic.
 * Every value except the id can be changed through a property; the id is set only by the
 * constructor.
 */
using System;

namespace Ixrivan.Exam.Application
{
	/// <summary>
	/// [Serializable] lets runtime serializers copy the whole object, and every field is an int,
	/// string, bool or enum, so each one serializes.
	/// </summary>
	[Serializable]
	public class UserContextExam
	{
        /// <summary>
        /// 初始化函数
        /// </summary>
        public UserContextExam(int UID)
		{
            _uid = UID;
		}
		/// <summary>
		/// With this constructor the id keeps its default 0 for the object's lifetime, because UID
		/// has no setter; Permission likewise starts as Admin, the member with value 0.
		/// </summary>
		public UserContextExam()
		{
		}

        /// <summary>
        /// 属性
        /// </summary>

        private int _uid;
        private string _user;
        private string _name;
        private Permission _permission;

        private bool _isBindFlow;
        private int _flowID;

        private int _currentPaperID;

		/// <summary>
		/// 用户的ID,由构造函数初始化
		/// </summary>
		public int UID
		{
			get
			{
				return _uid;
			}
		}

		/// <summary>
		/// 用户登录名
		/// </summary>
		public string User
		{
			get
			{
				return this._user;
			}
            set
            {
                this._user = value;
            }
		}


        /// <summary>
        /// 员工姓名
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

		/// <summary>
		/// 用户的身份
		/// </summary>
		public Permission Permission
		{
			get
			{
				return this._permission;
			}
            set
            {
                _permission = value;
            }
		}

        public int FlowID
        {
            get { return _flowID; }
            set { _flowID = value; }
        }

        public int CurrentPaperID
        {
            get { return _currentPaperID; }
            set { _currentPaperID = value; }
        }

        public bool IsBindFlow
        {
            get { return _isBindFlow; }
            set { _isBindFlow = value; }
        }

	}
}
