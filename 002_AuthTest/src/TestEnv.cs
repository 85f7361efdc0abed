namespace AuthTest
{
    /// <summary>Where the tests find the checkout and the running site.</summary>
    public static class TestEnv
    {
        public static readonly string SiteUrl = (Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');

        public static readonly string RepoRoot = FindRoot();

        /// <summary>start.sh's RUN_DIR (pids, logs, mail).</summary>
        static readonly string RunDir = Environment.GetEnvironmentVariable("RUN_DIR") ?? Path.Combine(RepoRoot, ".run");

        /// <summary>Where the SMTP server that start.sh runs keeps each mail it receives (one file each, Maildir).</summary>
        public static readonly string MailDir = Path.Combine(RunDir, "mail", "new");

        /// <summary>The stand-in SQL Server's file of the Portal catalog (one SQLite file a database, in start.sh's DATA_DIR).</summary>
        public static readonly string PortalDb = Path.Combine(Environment.GetEnvironmentVariable("DATA_DIR") ?? Path.Combine(RunDir, "data"), "Portal.db");

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Enterprise.sln"))) dir = dir.Parent;
            return dir?.FullName ?? Directory.GetCurrentDirectory();
        }
    }
}
