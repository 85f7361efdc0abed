/*
 * Wraps a remote HTTP API behind static helpers in DdParam. Settings are read from an XML file
 * under app_data and cached per key in the ASP.NET session. Endpoint URLs are built by replacing
 * placeholders such as {token}, {appkey} and {username}, and the JSON responses are deserialized
 * into the plain field classes at the bottom. The access token lives in static fields shared by
 * every request in the process, and it is fetched again once its computed expiry has passed.
 * GetDdUser reads department ids from the dd_dept table, so that table must already be filled
 * before it runs.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using System.Data;

namespace Dd
{
    public class DdParam
    {
        /// <summary>
        /// Starts 7201 seconds in the past, so the first GetAccessToken call sees an expired token
        /// and fetches one.
        /// </summary>
        private static DateTime _lastGetTimeOfAccessToken = DateTime.Now.AddSeconds(-7201);
        /// <summary>
        /// Static, so one token value is shared by all sessions in the application domain.
        /// </summary>
        public static string _AccessToken = "";

     
        /// <summary>
        /// Moves the expiry five minutes into the past, which forces the next GetAccessToken call
        /// to request a new token. The old string stays in _AccessToken until that call replaces
        /// it.
        /// </summary>
        public static void DeleteToken()
        {
            _lastGetTimeOfAccessToken = System.DateTime.Now.AddMinutes(-5);
        }
        public static string GetAppAccessToken()
        {
            return GetAccessToken();
        }

        /// <summary>
        /// Returns the cached token while its expiry is still in the future. Otherwise it sends a
        /// GET to Access_Token_URL, reads access_token and expires_in, and sets the new expiry one
        /// second short of the lifetime the server gave. For example, expires_in "7200" sets the
        /// expiry to now plus 7199 seconds.
        /// </summary>
        public static string GetAccessToken()
        {
               
            
                if (_lastGetTimeOfAccessToken < System.DateTime.Now)
                {
                    string url = Access_Token_URL;
                    string reqMode = "application/x-www-form-urlencoded";

                    string reqContent = DdHttpUtility.SendGetHttpRequest(url, reqMode);

                    var serializer = new DataContractJsonSerializer(typeof(DdAccessToken));

                    MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(reqContent));
                    DdAccessToken obj = (DdAccessToken)serializer.ReadObject(ms);
                    // int.Parse throws if expires_in is missing or not numeric. In that case both
                    // the old expiry and the old token stay unchanged.
                    _lastGetTimeOfAccessToken = DateTime.Now.AddSeconds(int.Parse(obj.expires_in) - 1);
                    _AccessToken = obj.access_token;
                }

                return _AccessToken;
            
            
               
        }

 

        #region 部门列表

        /// <summary>
        /// Posts {"dept_id":"&lt;deptid&gt;"} to the department endpoint and returns the response's
        /// result array. That array is null when the JSON carries no result. The sync page calls
        /// this once per department to walk the tree.
        /// </summary>
        public static Dd.DdDept[] GetDdDept(int deptid)
        {
            string url = Dept_URL();
            var post_data = "{\"dept_id\":\"" + deptid + "\"}";
            string reqMode = "application/json";
            string t = DdHttpUtility.SendPostHttpRequest(url, post_data, reqMode);

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Raises the serializer's length limit so that large responses are not rejected. Every
            // JavaScriptSerializer in this class uses the same setting.
            serializer.MaxJsonLength = 900000000;

            DdDeptResult response = new DdDeptResult();
            response = serializer.Deserialize(t, typeof(DdDeptResult)) as DdDeptResult;


            return response.result;
        }

        #endregion 部门列表

        #region 用户详情

        /// <summary>
        /// Reads every deptid from dd_dept. For each one it requests users in pages of 100,
        /// starting at cursor 0 and following next_cursor while has_more is true. A department's
        /// loop stops quietly on a non-zero errcode or a missing result, and users already
        /// collected are kept. A user who belongs to several departments is added once per
        /// department, because nothing here removes duplicates.
        /// </summary>
        public static List<Dd.DdUserdetail> GetDdUser()
        {
            DataSet ds = DBHelper.Instance.ExeDataSet(" select deptid from dd_dept ");
            List<Dd.DdUserdetail> users = new List<DdUserdetail>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                int size = 100; int page = 0;
                int cursor = 0;
                while (true)
                {
                    page++;
                    string url = UserDetailList_URL();
                    // All three values are sent as JSON strings, including the numeric cursor and
                    // size.
                    var post_data = "{\"dept_id\":\"" + dr["deptid"] + "\", \"cursor\":\"" + cursor + "\", \"size\":\"" + size.ToString() + "\" }";
                    string reqMode2 = "application/json";
                    string t = DdHttpUtility.SendPostHttpRequest(url, post_data, reqMode2);

                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    serializer.MaxJsonLength = 900000000;
                    DdUserdetailResult response2 = new DdUserdetailResult();
                    response2 = serializer.Deserialize(t, typeof(DdUserdetailResult)) as DdUserdetailResult;

                    if (response2.errcode != 0 || response2.result == null)
                        break;
                    // A page with an empty list adds nothing but does not end the loop. Only
                    // has_more decides when to stop.
                    if (response2.result.list.Length != 0)
                    {
                        users.AddRange(response2.result.list);
                    }
                    if (!response2.result.has_more)
                        break;
                    cursor = response2.result.next_cursor;
                }


            }

            return users;
        }


        #endregion 用户详情

        #region 用户详情URL

        /// <summary>
        /// Caches the URL template in the session under its own key, separate from the ddl_ keys
        /// that GetDdKey uses. The token is substituted on every call, so a refreshed token takes
        /// effect at once. HttpContext.Current is dereferenced, so this needs a live HTTP request.
        /// </summary>
        public static string UserDetailList_URL()
        {
            string k = "dd_UserDetailList_URL";
            if (HttpContext.Current.Session[k] == null)
            {
                string url = GetDdKey("UserDetailList_URL");
                HttpContext.Current.Session[k] = url;
            }
            return HttpContext.Current.Session[k].ToString().Replace("{token}", GetAccessToken());

        }


        #endregion 用户详情URL

        #region 获取CorpID.

        public static string CorpID
        {
            get
            {
                return GetDdKey("CorpID");
            }

        }

        #endregion 获取CorpID

        #region 获取appKey.

        public static string AppKey
        {
            get
            {
                return GetDdKey("AppKey");
            }

        }

        #endregion 获取appKey

        #region 获取AppSecret.

        public static string AppSecret
        {
            get
            {
                return GetDdKey("AppSecret");
            }

        }

        #endregion 获取AppSecret

        #region 获取AgentId.

        public static string AgentId
        {
            get
            {
                return GetDdKey("AgentId");
            }

        }

        #endregion 获取AgentId



        #region 消息URL。

        public static string MsgURL
        {
            get
            {
                // The stored templates use '#' where the final URL has '&'. Every URL member below
                // applies the same replacement before filling in its placeholders.
                return GetDdKey("Msg_URL").Replace("#", "&").Replace("{token}", GetAccessToken());
            }

        }

        #endregion 消息URL。


        #region 登陆验证URL

        public static string Login_API
        {
            get
            {

                return GetDdKey("Login_API");
            }

        }

        #endregion 登陆验证URL

        #region 扫码登陆URL.

        public static string Auto_Login_URL
        {
            get
            {
                return GetDdKey("Auto_Login_URL");
            }

        }

        #endregion 扫码登陆

        #region 根据用户账号取信息


        /// <summary>
        /// Fills {token} and {username} in the configured template and sends the GET through
        /// HttpUtility2, not DdHttpUtility. The result is whatever DdUserinfo the response maps to.
        /// </summary>
        public static DdUserinfo Get_Userinfo_By_Name(string loginname)
        {
            string s = GetDdKey("Get_Userinfo_By_Name");

            s = s.Replace("#", "&").Replace("{token}", GetAccessToken());

            s = s.Replace("{username}", loginname);

            string t = HttpUtility2.SendGetHttpRequest(s);

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.MaxJsonLength = 900000000;
            return serializer.Deserialize(t, typeof(DdUserinfo)) as DdUserinfo;
        }

        #endregion 根据用户账号取信息

        #region 根据unionid取userid


        /// <summary>
        /// Resolves a unionid to a userid with a GET request. errcode and errmsg are not checked
        /// here, so a failed lookup returns null whenever the JSON has no userid.
        /// </summary>
        public static string Get_Username_By_UnionID(string unionid)
        {
            string s = GetDdKey("Get_Username_By_UnionID");

            s = s.Replace("#", "&").Replace("{token}", GetAccessToken());

            s = s.Replace("{unionid}", unionid);

            string reqMode = "application/x-www-form-urlencoded";

            string t = DdHttpUtility.SendGetHttpRequest(s, reqMode);

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.MaxJsonLength = 900000000;
            DdConvertUnionToUsername response = new DdConvertUnionToUsername();
            response = serializer.Deserialize(t, typeof(DdConvertUnionToUsername)) as DdConvertUnionToUsername;

            return response.userid;
        }

        #endregion 根据unionid取userid

        #region 获取AccessToken。

        /// <summary>
        /// Builds the token request URL from its template by inserting AppKey and AppSecret. Each
        /// of those values is itself read through GetDdKey.
        /// </summary>
        public static string Access_Token_URL
        {
            get
            {
                string s = GetDdKey("Access_Token_URL");
                return s.Replace("#", "&").Replace("{appkey}", AppKey).Replace("{appsecret}", AppSecret);
            }

        }



        /// <summary>
        /// Unlike the property-based URLs, this is a method. Each call goes through GetAccessToken,
        /// which may trigger a token request.
        /// </summary>
        public static string Dept_URL()
        {
            string s = GetDdKey("Dept_URL");
            return s.Replace("#", "&").Replace("{token}", GetAccessToken());

        }

        #endregion 获取AccessToken

        #region 取钉钉的某个配置。

        /// <summary>
        /// Looks up one setting by the name column of the XML file and caches its value as a string
        /// in the session under "ddl_" plus the key. Each session therefore reads the file at most
        /// once per key. If the key is missing from the file, Rows.Find returns null and the
        /// indexer throws, so nothing is cached and the next call tries again. A DBNull value is
        /// cached as an empty string.
        /// </summary>
        public static string GetDdKey(string key)
        {
            string k = "ddl_" + key;
            if (HttpContext.Current.Session[k] == null)
            {
                DataTable dt = ReadConfigXml("~/app_data/dd_config.xml");
                HttpContext.Current.Session[k] = ReadConfigValue(dt, key).ToString();
            }
            return HttpContext.Current.Session[k].ToString();

        }


        /// <summary>
        /// Loads the XML into a DataSet and keys its first table on the name column, so that
        /// ReadConfigValue can use Rows.Find. Setting the primary key throws if two rows share a
        /// name or if the table has no name column.
        /// </summary>
        public static DataTable ReadConfigXml(string xmlpath)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(HttpContext.Current.Server.MapPath(xmlpath));
            if (ds != null)
            {
                DataTable dt = ds.Tables[0];
                dt.PrimaryKey = new DataColumn[] { dt.Columns["name"] };
                return dt;
            }
            else
                return null;
        }

        public static object ReadConfigValue(DataTable dt, string column)
        {
            return dt.Rows.Find(column)["value"];
        }


        #endregion 钉钉配置

    }

    /// <summary>
    /// Target of Get_Userinfo_By_Name. JavaScriptSerializer fills the public fields whose names
    /// match the JSON keys, so renaming a field stops it from being filled.
    /// </summary>
    public class DdUserinfo
    {
        public string errcode;
        public string unionid;
        public string tel;
        public string mobile;
        public string email;
        public string name;
        public string userid;
        public string[] department;
    }

    public class DdConvertUnionToUsername
    {
        public string errmsg;
        public int errcode;
        public string userid;
    }

    public class DdLoginResult
    {
        public string errmsg;
        public int errcode;
        public DdShurtUserinfo user_info;
    }

    public class DdShurtUserinfo
    {
        public string unionid;
        public string dingId;
        public string openid;
    }

    public class DdDeptResult
    {
        public int errcode;
        public string errmsg;
        public DdDept[] result;
    }

    public class DdDept
    {
        public int dept_id;
        public string name;
        public int parent_id;
    }

    /// <summary>
    /// Envelope for one page of users. GetDdUser stops paging a department when errcode is non-zero
    /// or result is null.
    /// </summary>
    public class DdUserdetailResult
    {
        public int errcode;
        public string errmsg;
        public DdUserdetailTemp result;
    }

    /// <summary>
    /// has_more and next_cursor drive the paging loop in GetDdUser.
    /// </summary>
    public class DdUserdetailTemp
    {
        public bool has_more;
        public int next_cursor;
        public DdUserdetail[] list;
    }

    /// <summary>
    /// The user sync takes the first entry of dept_id_list as the user's department.
    /// </summary>
    public class DdUserdetail
    {
        public string userid;
        public string name;
        public string email;
        public string mobile;
        public string telephone;
        public string unionid;
        public string title;
        public string[] dept_id_list;
    }

    public class DdBasicInfo
    {
        public string errcode;
        public string errmsg;
        public string UserId;
        public string DeviceId;
        public string user_ticket;
        public string expires_in;
    }
}
