using System.Collections;
using System.Reflection;
using System.Resources;

namespace AuthTest
{
    /// <summary>The WPF window as built (it runs only on Windows): its compiled markup sits where App.xaml's StartupUri looks.</summary>
    [TestClass]
    public class WpfWindowTest
    {
        [TestMethod]
        public void WindowSitsWhereTheAppStartsIt()
        {
            var dll = Assembly.LoadFile(Path.Combine(TestEnv.RepoRoot, "001_Exam", "bin", "Debug", "net8.0-windows", "Exam.Wpf.dll"));
            StringAssert.Contains(File.ReadAllText(Path.Combine(TestEnv.RepoRoot, "001_Exam", "src", "Exam", "App.xaml")), "StartupUri=\"mainwindow.xaml\"");
            using var resources = new ResourceReader(dll.GetManifestResourceStream("Exam.Wpf.g.resources"));
            var names = new List<string>();
            for (var e = resources.GetEnumerator(); e.MoveNext();) names.Add((string)e.Key);
            CollectionAssert.Contains(names, "mainwindow.baml");
        }
    }
}
