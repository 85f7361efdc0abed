// Stand-in for the AjaxPro library: RegisterTypeForAjax writes client proxies Namespace.Class.Method(args..., callback)
// into the page; AjaxHandlerFactory (web.config: path "ajaxpro/*.ashx") runs the [AjaxMethod] the proxy names, static
// or on a new instance of the class, with the session only where the attribute asks for it, and answers {"value":...} or {"error":...} as JSON (DataTables
// as {"Columns":[...],"Rows":[{column:value}]}). Without a callback a proxy call is synchronous and returns that object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Web.UI;

namespace AjaxPro
{
    public enum HttpSessionStateRequirement { None, Read, ReadWrite }

    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
        public AjaxMethodAttribute() { }
        public AjaxMethodAttribute(HttpSessionStateRequirement requireSession) { RequireSession = requireSession; }
        public HttpSessionStateRequirement RequireSession { get; }
    }

    public static class Utility
    {
        const string Core = @"var AjaxPro = { call: function (url, method, args, callback) {
  var x = new XMLHttpRequest(); x.open('POST', url, !!callback);
  x.setRequestHeader('Content-Type', 'application/json; charset=utf-8'); x.setRequestHeader('X-AjaxPro-Method', method);
  var done = function () { var r; try { r = JSON.parse(x.responseText); } catch (e) { r = { error: x.responseText }; } return r; };
  if (callback) x.onreadystatechange = function () { if (x.readyState == 4) callback(done()); };
  x.send(JSON.stringify(args)); return callback ? null : done(); },
  ns: function (n) { var o = window; n.split('.').forEach(function (p) { o = o[p] = o[p] || {}; }); return o; } };";

        /// <summary>Writes the client proxy of the type's [AjaxMethod] methods into the page being run.</summary>
        public static void RegisterTypeForAjax(Type type)
        {
            var page = HttpContext.Current.Handler as Page;
            if (page == null) return;
            page.ClientScript.RegisterClientScriptBlock(typeof(Utility), "core", Core, true);
            string url = VirtualPathUtility.ToAbsolute("~/ajaxpro/" + type.FullName + "," + type.Assembly.GetName().Name + ".ashx");
            var s = new StringBuilder("(function () { var o = AjaxPro.ns('" + type.FullName + "');\n");
            foreach (var m in Methods(type))
            {
                var ps = m.GetParameters().Select(p => p.Name).ToList();
                s.Append("o." + m.Name + " = function (" + string.Join(", ", ps.Concat(new[] { "callback" })) + ") { return AjaxPro.call('" + url + "', '" + m.Name + "', {"
                    + string.Join(", ", ps.Select(p => "'" + p + "': " + p)) + "}, callback); };\n");
            }
            page.ClientScript.RegisterClientScriptBlock(typeof(Utility), type.FullName, s.Append("})();").ToString(), true);
        }

        internal static IEnumerable<MethodInfo> Methods(Type type) =>
            type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.IsDefined(typeof(AjaxMethodAttribute), true));
    }

    /// <summary>Answers the proxies' calls: ajaxpro/{type full name},{assembly}.ashx with header X-AjaxPro-Method.</summary>
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            MethodInfo m;
            try { m = Handler.Method(context); }
            catch (Exception) { return new Handler(); } // the handler answers a call it cannot find with its error
            var need = m.GetCustomAttribute<AjaxMethodAttribute>(true).RequireSession;
            var handler = need == HttpSessionStateRequirement.None ? new Handler()
                : need == HttpSessionStateRequirement.Read ? new ReadSessionHandler() : (Handler)new SessionHandler();
            handler.Target = m;
            return handler;
        }
        public void ReleaseHandler(IHttpHandler handler) { }
    }

    class ReadSessionHandler : Handler, IReadOnlySessionState { }

    class SessionHandler : Handler, IRequiresSessionState { }

    class Handler : IHttpHandler
    {
        internal static MethodInfo Method(HttpContext context)
        {
            var type = Type.GetType(Path.GetFileNameWithoutExtension(context.Request.FilePath), true);
            string method = context.Request.Headers["X-AjaxPro-Method"];
            return Utility.Methods(type).First(x => x.Name == method);
        }

        /// <summary>The method the factory found for the call; null when it found none.</summary>
        internal MethodInfo Target;

        public bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            object answer;
            try
            {
                var m = Target ?? Method(context);
                var type = m.ReflectedType;
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var args = (json.DeserializeObject(body == "" ? "{}" : body) as IDictionary<string, object>) ?? new Dictionary<string, object>();
                var values = m.GetParameters().Select(p => Arg(args.TryGetValue(p.Name, out var v) ? v : null, p.ParameterType)).ToArray();
                object target = m.IsStatic ? null : Activator.CreateInstance(type);
                answer = new Dictionary<string, object> { ["value"] = Value(m.Invoke(target, values)) };
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // The error is the innermost exception's message as a plain string, unlike
                // AjaxPro, whose error is an object that carries the message in its Message field,
                // so client code that reads res.error.Message gets undefined here.
                answer = new Dictionary<string, object> { ["error"] = e.Message };
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(json.Serialize(answer));
        }

        static object Arg(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        static object Value(object v)
        {
            if (v is DataSet ds) v = ds.Tables.Count > 0 ? ds.Tables[0] : null;
            if (v is DataTable dt)
                return new Dictionary<string, object>
                {
                    ["Columns"] = dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray(),
                    ["Rows"] = dt.Rows.Cast<DataRow>().Select(r => dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r.IsNull(c) ? null : r[c] is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss") : r[c])).ToArray()
                };
            return v;
        }
    }
}
