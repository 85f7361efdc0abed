// Stand-in for what MONO_IOMAP=all did in older Mono (this Mono 6.8 no longer has it) and what IIS does on Windows:
// an address that differs from a file or folder of the site only in letter case reaches that file.
using System;
using System.IO;
using System.Linq;
using System.Web;

namespace IOMap
{
    /// <summary>Rewrites a request for a path that is not on disk to the path whose names match it but for case.</summary>
    public class IOMapModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.BeginRequest += (sender, e) => Map(((HttpApplication)sender).Context);
        }

        static void Map(HttpContext context)
        {
            HttpRequest request = context.Request;
            if (File.Exists(request.PhysicalPath) || Directory.Exists(request.PhysicalPath)) return;
            string appPath = request.ApplicationPath.TrimEnd('/') + "/";
            if (!request.FilePath.StartsWith(appPath, StringComparison.OrdinalIgnoreCase)) return;
            string dir = request.PhysicalApplicationPath, mapped = appPath;
            foreach (string part in request.FilePath.Substring(appPath.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string entry = Directory.Exists(dir) ? Directory.EnumerateFileSystemEntries(dir)
                    .FirstOrDefault(p => string.Equals(Path.GetFileName(p), part, StringComparison.OrdinalIgnoreCase)) : null;
                if (entry == null) return;
                dir = entry;
                mapped += Path.GetFileName(entry) + "/";
            }
            context.RewritePath(mapped.TrimEnd('/'), request.PathInfo, request.QueryString.ToString());
        }

        public void Dispose()
        {
        }
    }
}
