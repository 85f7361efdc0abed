using System.Diagnostics;
using System.Text.RegularExpressions;

namespace AuthTest
{
    /// <summary>The exam-timetable validator console (001_Exam/bin/Exam.exe), run under mono on a small problem.</summary>
    [TestClass]
    public class ValidatorTest
    {
        // Shared students: e0-e1 {1}, e0-e2 {2,5}, e0-e4 {3}, e1-e2 {4}, e3-e4 {7}. Sizes 4, 2, 3, 2, 5.
        // Periods p0-p2 on one day, p3-p4 on the next; the largest exam is e4, the last three periods p2-p4.
        const string Problem = @"[Exams:5]
60, 1, 2, 3, 5
60, 1, 4
120, 2, 4, 5
60, 6, 7
90, 3, 7, 8, 9, 10
[Periods:5]
15:04:2024, 09:00:00, 120, 0
15:04:2024, 12:00:00, 60, 5
15:04:2024, 15:00:00, 120, 10
16:04:2024, 09:00:00, 120, 0
16:04:2024, 13:00:00, 120, 0
[Rooms:2]
5, 0
3, 2
[PeriodHardConstraints]
0, AFTER, 2
0, EXAM_COINCIDENCE, 3
1, EXCLUSION, 3
[RoomHardConstraints]
4, ROOM_EXCLUSIVE
[InstitutionalWeightings]
TWOINAROW, 7
TWOINADAY, 5
PERIODSPREAD, 3
NONMIXEDDURATIONS, 10
FRONTLOAD, 1, 3, 5
";
        // e0, e1 in p0 r0; e2 in p1 r1; e3, e4 in p2 r1.
        const string Start = "0, 0\n0, 0\n1, 1\n2, 1\n2, 1\n";

        string dir, name;

        [TestInitialize]
        public void Init()
        {
            dir = Directory.CreateTempSubdirectory("exam").FullName;
            name = Path.Combine(dir, "t");
            File.WriteAllText(name + ".exam", Problem);
            File.WriteAllText(name + ".sln", Start);
        }

        [TestCleanup]
        public void Cleanup() => Directory.Delete(dir, true);

        static string Run(params string[] args)
        {
            var psi = new ProcessStartInfo("mono") { RedirectStandardOutput = true, RedirectStandardError = true };
            psi.ArgumentList.Add(Path.Combine(TestEnv.RepoRoot, "001_Exam", "bin", "Exam.exe"));
            foreach (var a in args) psi.ArgumentList.Add(a);
            using var p = Process.Start(psi);
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        // The last figure printed after the label.
        static int Figure(string output, string label) =>
            int.Parse(Regex.Matches(output, Regex.Escape(label) + @": (\d+)").Last().Groups[1].Value);

        [TestMethod]
        public void ViolationsBreaksDown()
        {
            string o = Run(name, "violations");
            Assert.AreEqual(8, Figure(o, "Distance to feasibility"));
            Assert.AreEqual(2, Figure(o, "Student clashes"));      // e0-e1 in p0, e3-e4 in p2
            Assert.AreEqual(2, Figure(o, "Room over capacity"));   // r0 p0: 4+2 > 5; r1 p2: 2+5 > 3
            Assert.AreEqual(1, Figure(o, "Period too short"));     // e2 120 in p1 of 60
            Assert.AreEqual(1, Figure(o, "Coincidence"));          // e0 p0, e3 p2
            Assert.AreEqual(0, Figure(o, "Exclusion"));            // e1 p0, e3 p2
            Assert.AreEqual(1, Figure(o, "After"));                // e0 p0 not after e2 p1
            Assert.AreEqual(1, Figure(o, "Room exclusive"));       // e4 shares r1 p2 with e3
            Assert.AreEqual(76, Figure(o, "Soft cost"));
            Assert.AreEqual(21, Figure(o, "Two in a row"));        // 7 x (e0-e2: 2 + e1-e2: 1)
            Assert.AreEqual(5, Figure(o, "Two in a day"));         // 5 x e0-e4 (p0, p2): 1
            Assert.AreEqual(4, Figure(o, "Period spread"));        // e0-e2 2, e1-e2 1, e0-e4 1
            Assert.AreEqual(10, Figure(o, "Mixed durations"));     // r1 p2: 60 and 90
            Assert.AreEqual(5, Figure(o, "Front load"));           // e4 in p2
            Assert.AreEqual(6, Figure(o, "Room penalty"));         // e2, e3, e4 in r1: 3 x 2
            Assert.AreEqual(25, Figure(o, "Period penalty"));      // e2 p1: 5; e3, e4 p2: 10+10
            Assert.IsFalse(Run(name).Contains("Student clashes")); // plain mode: the totals alone
        }

        [TestMethod]
        public void ScheduleWritesFeasibleCheaperSolution()
        {
            string o = Run(name, "schedule", "10", "20000");
            Assert.IsTrue(o.Contains("epoch"), o);
            Assert.AreNotEqual(Start, File.ReadAllText(name + ".sln"));
            string check = Run(name);
            Assert.AreEqual(0, Figure(check, "Distance to feasibility"), o);
            Assert.IsTrue(Figure(check, "Soft cost") <= 76, check);
        }

        [TestMethod]
        public void ZeroTimeLimitSkipsScheduling()
        {
            string o = Run(name, "schedule", "0");
            Assert.AreEqual(8, Figure(o, "Distance to feasibility"));
            Assert.IsFalse(o.Contains("Scheduling"), o);
            Assert.AreEqual(Start, File.ReadAllText(name + ".sln"));
        }

        [TestMethod]
        public void MissingOrMalformedFileGetsMessage()
        {
            string o = Run(Path.Combine(dir, "none"));
            Assert.IsTrue(o.Contains("file not found: " + Path.Combine(dir, "none.exam")), o);
            File.WriteAllText(name + ".sln", "0, 0\n9, 0\n");
            o = Run(name);
            Assert.IsTrue(o.Contains("t.sln line 2"), o);
            Assert.IsFalse(o.Contains(" at "), o);
        }
    }
}
