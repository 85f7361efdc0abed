/*
 * Reads an examination timetabling problem, and optionally a timetable, then scores timetables and
 * searches for better ones by simulated annealing. ReadProblem fills exams, periods and rooms and
 * derives each exam's conflicts, suitable periods and rooms, and front-load flags. ReadSolution
 * places exams through Move, which keeps each room's per-period Usage and Events in step with the
 * positions, because Evaluate reads both. Cost packs the hard count above the soft cost, so a
 * plain comparison puts feasibility first. GoSchedule needs a constructor that loaded without
 * error; it builds a greedy start when nothing is placed and writes the best timetable it found
 * back to the .sln.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Exam
{
    /// <summary>
    /// An examination timetabling problem (.exam, 2007 competition format) and its timetable (.sln, one
    /// "period, room" line per exam): reads both, evaluates the timetable and, in schedule mode, improves it.
    /// </summary>
    internal class Data
    {
        /// <summary>
        /// Indexed in file order, and constraint lines and .sln lines refer to exams, periods and
        /// rooms by these positions.
        /// </summary>
        private LExam[] exams;
        private LTimeSlot[] periods;
        private LRoom[] rooms;
        /// <summary>
        /// Weights come from InstitutionalWeightings. A weight the file leaves out stays 0, so its
        /// term costs nothing.
        /// </summary>
        private int wRow, wDay, spread, wMixed, nLargest, nLast, wFront;
        private bool bLoaded;   // false after a read error; GoSchedule then does nothing

        // Evaluation terms: the first NHard count hard violations, the rest are weighted soft costs.
        private const int NHard = 7;
        /// <summary>
        /// Evaluate fills the counts at these indices: 0–6 are hard terms and 7–13 are soft terms.
        /// </summary>
        private static readonly string[] Terms = { "Student clashes", "Room over capacity", "Period too short",
            "Coincidence", "Exclusion", "After", "Room exclusive", "Two in a row", "Two in a day",
            "Period spread", "Mixed durations", "Front load", "Room penalty", "Period penalty" };

        /// <summary>
        /// Only the listed read errors are caught and printed, and any other exception escapes the
        /// constructor.
        /// </summary>
        public Data(string strFilename, string sMode)
        {
            try
            {
                ReadProblem(strFilename + ".exam");
                string sln = strFilename + ".sln";
                // In schedule mode a missing .sln is not an error and no solution is read. In any
                // other mode ReadLines throws, so bLoaded stays false.
                if (sMode == "schedule" && !File.Exists(sln))
                    Console.WriteLine("No solution file " + sln + ": scheduling starts from an empty timetable.");
                else
                {
                    ReadSolution(sln);
                    // Term-by-term detail is printed only in violations mode.
                    Report("Solution " + sln, sMode == "violations");
                }
                // Set only after every read has succeeded.
                bLoaded = true;
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is UnauthorizedAccessException)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }

        /// <summary>Improves the timetable (built first if there is none) until iTimeLimit seconds or
        /// iEpochReader epochs (one tried move each) have passed, then writes the best one to the .sln.</summary>
        public void GoSchedule(string strFilename, int iTimeLimit, int iEpochReader)
        {
            if (!bLoaded) return;
            int n = exams.Length;
            // Construct, Pick and Evaluate index into periods and rooms, so an empty set ends the
            // run here.
            if (n == 0 || periods.Length == 0 || rooms.Length == 0)
            {
                Console.WriteLine("Nothing to schedule: the problem needs exams, periods and rooms.");
                return;
            }
            Console.WriteLine("Scheduling: time limit " + iTimeLimit + " s, epoch cap " + iEpochReader);
            Stopwatch clock = Stopwatch.StartNew();
            // A fixed seed repeats the same moves for the same input; only the point where the
            // time limit cuts the run can differ.
            Random rnd = new Random(1);
            // ReadSolution places every exam or the load fails, so exam 0 stands for the whole
            // timetable.
            if (exams[0].pos.pi < 0) Construct();
            long cur = Cost(Evaluate()), best = cur;
            LPos[] bestPos = Positions();
            Progress(0, clock);
            int epoch = 0;
            long shown = 0;
            while (epoch < iEpochReader && clock.Elapsed.TotalSeconds < iTimeLimit)
            {
                epoch++;
                // Move a random exam, with the exams that must share its period, to a random period and room.
                int i = rnd.Next(n), p = Pick(exams[i].SuitablePeriods, periods.Length, rnd);
                // Pick falls back to any period or room when none suits. All group members get the
                // same period, each with its own room. The copy keeps the exam's own coincidence
                // list unchanged when i is added.
                ArrayList group = new ArrayList(exams[i].coincidenceExams);
                group.Add(i);
                // Positions taken before the move let a rejected move be undone.
                LPos[] old = Positions();
                foreach (int j in group) Move(j, p, Pick(exams[j].SuitableRooms, rooms.Length, rnd));
                long c = Cost(Evaluate());
                // Annealing: a worse timetable (a hard violation weighs 1000) is kept now and then,
                // less often as the time or epochs run out.
                double heat = 10 * (1 - Math.Max((double)epoch / iEpochReader, clock.Elapsed.TotalSeconds / iTimeLimit));
                // Better or equal timetables are always kept. A worse one is kept with chance
                // exp(-(score rise)/heat): a soft rise of 5 at heat 5 gives about 0.37, while a
                // new hard violation adds 1000 and almost never passes. At heat 0 the exponent is
                // minus infinity, so nothing worse is kept.
                if (c > cur && rnd.NextDouble() >= Math.Exp((Score(cur) - Score(c)) / heat))
                {
                    // Move takes back the usage and events that the move added.
                    foreach (int j in group) Move(j, old[j].pi, old[j].ri);
                    continue;
                }
                cur = c;
                // Only a strict improvement replaces the best timetable.
                if (c >= best) continue;
                bestPos = Positions();
                // Progress: each drop in hard violations, and a better cost at most once a second.
                if ((c >> 32) < (best >> 32) || clock.ElapsedMilliseconds - shown >= 1000) { Progress(epoch, clock); shown = clock.ElapsedMilliseconds; }
                best = c;
            }
            // The search can end on a worse timetable, so the best positions are restored before
            // writing.
            for (int i = 0; i < n; i++) Move(i, bestPos[i].pi, bestPos[i].ri);
            Console.WriteLine("Stopped after " + epoch + " epochs, " + clock.Elapsed.TotalSeconds.ToString("F1", CultureInfo.InvariantCulture) + " s");
            try
            {
                using (StreamWriter w = new StreamWriter(strFilename + ".sln"))
                    foreach (LExam e in exams) w.WriteLine(e.pos.pi + ", " + e.pos.ri);
                Report("Result " + strFilename + ".sln", false);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }

        private void ReadProblem(string file)
        {
            string[] lines = ReadLines(file);
            ArrayList ex = new ArrayList(), per = new ArrayList(), caps = new ArrayList();
            // Hashtable keys make a student listed twice in one exam count once.
            ArrayList students = new ArrayList();   // per exam: its distinct students
            // -1 marks a section whose header never appeared, which Check then reports as missing.
            int nEx = -1, nPer = -1, nRoom = -1;
            string sec = "";
            for (int k = 0; k < lines.Length; k++)
            {
                string line = lines[k].Trim();
                if (line == "") continue;
                try
                {
                    if (line.StartsWith("["))
                    {
                        // "[Exams:3]" gives the section Exams with 3 entries. The constraint and
                        // weighting headers carry no count.
                        string[] h = line.Trim('[', ']').Split(':');
                        sec = h[0].Trim();
                        if (sec == "Exams") nEx = Int(h[1]);
                        else if (sec == "Periods") nPer = Int(h[1]);
                        else if (sec == "Rooms") nRoom = Int(h[1]);
                        else if (sec != "PeriodHardConstraints" && sec != "RoomHardConstraints" && sec != "InstitutionalWeightings")
                            throw new FormatException();
                        // Data lines before any header find the section "" and fail in the default
                        // case.
                        continue;
                    }
                    string[] f = line.Split(',');
                    for (int j = 0; j < f.Length; j++) f[j] = f[j].Trim();
                    switch (sec)
                    {
                        case "Exams":
                            Hashtable s = new Hashtable();
                            // The first field goes to the LExam constructor and the rest are
                            // student numbers, so "120, 5, 7, 5" gives class size 2.
                            for (int j = 1; j < f.Length; j++) s[Int(f[j])] = true;
                            LExam e = new LExam(Int(f[0]));
                            e.ClassSize = s.Count;
                            ex.Add(e); students.Add(s.Keys);
                            break;
                        case "Periods":
                            // The date field is read as dd:MM:yyyy and the time with
                            // TimeSpan.Parse, both in invariant culture.
                            per.Add(new LTimeSlot(TimeSpan.Parse(f[1], CultureInfo.InvariantCulture),
                                DateTime.ParseExact(f[0], "dd:MM:yyyy", CultureInfo.InvariantCulture), Int(f[2]), Int(f[3])));
                            break;
                        case "Rooms":
                            caps.Add(new int[] { Int(f[0]), Int(f[1]) });
                            break;
                        case "PeriodHardConstraints":
                            // Exam numbers must name exams already read. A later or unknown number
                            // throws ArgumentOutOfRangeException, which the catch below turns into
                            // a line error.
                            LExam a = (LExam)ex[Int(f[0])], b = (LExam)ex[Int(f[2])];
                            // Coincidence and exclusion are recorded on both exams. AFTER adds the
                            // first exam to the second's afterExams, and Evaluate then requires
                            // the first exam to fall in a strictly later period.
                            if (f[1] == "EXAM_COINCIDENCE") { a.coincidenceExams.Add(Int(f[2])); b.coincidenceExams.Add(Int(f[0])); }
                            else if (f[1] == "EXCLUSION") { a.excludesExams.Add(Int(f[2])); b.excludesExams.Add(Int(f[0])); }
                            else if (f[1] == "AFTER") { b.afterExams.Add(Int(f[0])); a.beforeExams.Add(Int(f[2])); }   // a after b
                            else throw new FormatException();
                            break;
                        case "RoomHardConstraints":
                            if (f[1] != "ROOM_EXCLUSIVE") throw new FormatException();
                            ((LExam)ex[Int(f[0])]).bExclusiveRoom = true;
                            break;
                        case "InstitutionalWeightings":
                            if (f[0] == "TWOINAROW") wRow = Int(f[1]);
                            else if (f[0] == "TWOINADAY") wDay = Int(f[1]);
                            else if (f[0] == "PERIODSPREAD") spread = Int(f[1]);
                            else if (f[0] == "NONMIXEDDURATIONS") wMixed = Int(f[1]);
                            else if (f[0] == "FRONTLOAD") { nLargest = Int(f[1]); nLast = Int(f[2]); wFront = Int(f[3]); }
                            else throw new FormatException();
                            break;
                        default: throw new FormatException();
                    }
                }
                catch (Exception x) when (x is FormatException || x is OverflowException || x is IndexOutOfRangeException || x is ArgumentException)
                {
                    // The message names the file and the 1-based line.
                    throw new FormatException(file + " line " + (k + 1) + ": cannot read \"" + line + "\"");
                }
            }
            // Each declared count must match the number of lines read exactly.
            Check(file, "Exams", nEx, ex.Count);
            Check(file, "Periods", nPer, per.Count);
            Check(file, "Rooms", nRoom, caps.Count);
            exams = (LExam[])ex.ToArray(typeof(LExam));
            periods = (LTimeSlot[])per.ToArray(typeof(LTimeSlot));
            rooms = new LRoom[caps.Count];
            // Both room numbers and the period count go to LRoom; Move and Evaluate index its
            // Usage and Events by period.
            for (int r = 0; r < rooms.Length; r++) rooms[r] = new LRoom(((int[])caps[r])[0], ((int[])caps[r])[1], periods.Length);

            // Conflicting exams: IndexValue(other exam, number of students they share).
            int n = exams.Length;
            Hashtable byStudent = new Hashtable();
            for (int i = 0; i < n; i++)
                foreach (int s in (ICollection)students[i])
                {
                    if (byStudent[s] == null) byStudent[s] = new ArrayList();
                    ((ArrayList)byStudent[s]).Add(i);
                }
            int[,] shared = new int[n, n];
            // Each shared student adds 1 in both directions: students 5 and 7, both in exams 0 and
            // 2, give shared[0,2] = shared[2,0] = 2.
            foreach (ArrayList list in byStudent.Values)
                foreach (int i in list) foreach (int j in list) if (i != j) shared[i, j]++;
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++) if (shared[i, j] > 0) exams[i].ConflictExams.Add(new IndexValue(j, shared[i, j]));
                // When an exam's lists stay empty, Pick moves it to any period or room.
                for (int p = 0; p < periods.Length; p++) if (periods[p].Duration >= exams[i].Duration) exams[i].SuitablePeriods.Add(p);
                for (int r = 0; r < rooms.Length; r++) if (rooms[r].Capacity >= exams[i].ClassSize) exams[i].SuitableRooms.Add(r);
            }

            // Front load: the nLargest exams by class size (ties: lower index first) and the last nLast periods.
            ArrayList bySize = new ArrayList();
            // n - 1 - i lies in 0..n-1, so class size dominates the key and, within one size, the
            // lower index gets the larger key. With n = 3 and sizes 10, 10, 5 the keys are 32, 31,
            // 15.
            for (int i = 0; i < n; i++) bySize.Add(new IndexValue(i, exams[i].ClassSize * n + n - 1 - i));
            bySize.Sort(new IndexValue.ivSortMethodDouble());
            // The first nLargest entries of the sorted list are flagged, and an nLargest above n
            // flags every exam.
            for (int k = 0; k < Math.Min(nLargest, n); k++) exams[((IndexValue)bySize[k]).Index].bLargestExams = true;
            // An nLast beyond the period count marks every period.
            for (int p = Math.Max(0, periods.Length - nLast); p < periods.Length; p++) periods[p].bLastPeriods = true;
        }

        private void ReadSolution(string file)
        {
            string[] lines = ReadLines(file);
            int i = 0;
            for (int k = 0; k < lines.Length; k++)
            {
                // Blank lines do not use up an exam, so exam i takes the i-th non-blank line.
                if (lines[k].Trim() == "") continue;
                string[] f = lines[k].Split(',');
                int p, r;
                if (i >= exams.Length || f.Length != 2 || !int.TryParse(f[0].Trim(), out p) || !int.TryParse(f[1].Trim(), out r)
                    || p < 0 || p >= periods.Length || r < 0 || r >= rooms.Length)
                    throw new FormatException(file + " line " + (k + 1) + ": expected \"period, room\" for exam " + i + " within "
                        + periods.Length + " periods and " + rooms.Length + " rooms, found \"" + lines[k].Trim() + "\"");
                Move(i++, p, r);
            }
            // A file with fewer placement lines than exams fails here as well.
            if (i != exams.Length) throw new FormatException(file + ": " + i + " lines for " + exams.Length + " exams");
        }

        private static string[] ReadLines(string file)
        {
            // The explicit check turns a missing file into an IOException, which the constructor's
            // filter catches.
            if (!File.Exists(file)) throw new IOException("file not found: " + file);
            return File.ReadAllLines(file);
        }

        private static int Int(string s)
        {
            // Only a leading sign is allowed: "-3" reads, but "3.0" and "1,000" fail.
            return int.Parse(s.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        private static void Check(string file, string sec, int declared, int found)
        {
            if (declared != found)
                throw new FormatException(file + ": section [" + sec + "] " + (declared < 0 ? "is missing" : "declares " + declared + " entries but has " + found));
        }

        /// <summary>Places exam i in period p and room r (p = -1: unplaced), keeping room usage and events current.</summary>
        private void Move(int i, int p, int r)
        {
            LExam e = exams[i];
            // The old placement is taken out first, so a room never counts an exam twice, even
            // when the exam moves to the same place.
            if (e.pos.pi >= 0)
            {
                rooms[e.pos.ri].Usage[e.pos.pi] -= e.ClassSize;
                rooms[e.pos.ri].Events[e.pos.pi].Remove(i);
            }
            e.pos = new LPos(p, r);
            // An unplaced exam is kept out of every room.
            if (p < 0) return;
            rooms[r].Usage[p] += e.ClassSize;
            rooms[r].Events[p].Add(i);
        }

        /// <summary>Counts per term (see Terms) for a timetable with every exam placed.</summary>
        private int[] Evaluate()
        {
            int[] c = new int[Terms.Length];
            // Every exam must be placed, because a period of -1 would index outside periods.
            for (int i = 0; i < exams.Length; i++)
            {
                LExam e = exams[i];
                int p = e.pos.pi;
                LTimeSlot t = periods[p];
                foreach (IndexValue iv in e.ConflictExams)
                {
                    // ConflictExams holds each pair from both sides, so a pair is counted only
                    // from its lower exam.
                    if (iv.Index < i) continue;   // each pair once
                    int q = exams[iv.Index].pos.pi, d = Math.Abs(p - q);
                    // A clash counts once per pair, however many students the two exams share.
                    if (d == 0) c[0]++;
                    else if (periods[q].lDate == t.lDate)
                    {
                        // Consecutive periods on one date cost wRow per shared student, so wRow 7
                        // and 3 students add 21. Further apart on the same date, the cost is wDay
                        // per student.
                        if (d == 1) c[7] += wRow * iv.Value;
                        else c[8] += wDay * iv.Value;
                    }
                    // Spread counts the shared students of exams within spread periods of each
                    // other, on any date, without a weight.
                    if (d > 0 && d <= spread) c[9] += iv.Value;
                }
                if (t.Duration < e.Duration) c[2]++;
                foreach (int j in e.coincidenceExams) if (j > i && exams[j].pos.pi != p) c[3]++;
                foreach (int j in e.excludesExams) if (j > i && exams[j].pos.pi == p) c[4]++;
                // afterExams is held on one side only, so there is no j > i filter.
                foreach (int j in e.afterExams) if (exams[j].pos.pi <= p) c[5]++;
                LRoom room = rooms[e.pos.ri];
                // An exclusive exam is charged when any other exam shares its room and period.
                if (e.bExclusiveRoom && room.Events[p].Count > 1) c[6]++;
                if (e.bLargestExams && t.bLastPeriods) c[11] += wFront;
                c[12] += room.penalty;
                c[13] += t.penalty;
            }
            foreach (LRoom room in rooms)
                for (int p = 0; p < periods.Length; p++)
                {
                    // One violation is counted per room and period whose summed class sizes exceed
                    // capacity.
                    if (room.Usage[p] > room.Capacity) c[1]++;
                    ArrayList ev = room.Events[p];
                    for (int k = 1; k < ev.Count; k++)   // one charge per duration not seen earlier in the room
                    {
                        int k0 = 0;
                        while (k0 < k && exams[(int)ev[k0]].Duration != exams[(int)ev[k]].Duration) k0++;
                        // Durations 120, 90, 120, 60 in one room cost 2 × wMixed: 90 and 60 are
                        // new, but the second 120 is not. A single duration alone costs nothing.
                        if (k0 == k) c[10] += wMixed;
                    }
                }
            return c;
        }

        private static int Sum(int[] c, int from, int to)
        {
            int s = 0;
            for (int k = from; k < to; k++) s += c[k];
            return s;
        }

        // Hard violations first, then soft cost.
        private static long Cost(int[] c)
        {
            // 2 hard and 500 soft give 2·2^32 + 500, so any timetable with fewer hard violations
            // compares lower, as long as the soft cost stays below 2^32.
            return ((long)Sum(c, 0, NHard) << 32) + Sum(c, NHard, c.Length);
        }

        private static double Score(long cost)
        {
            // Unpacks the cost into hard × 1000 + soft for the annealing test.
            return (cost >> 32) * 1000.0 + (cost & 0xFFFFFFFF);
        }

        private void Report(string title, bool bDetail)
        {
            int[] c = Evaluate();
            Console.WriteLine(title + ": " + exams.Length + " exams, " + periods.Length + " periods, " + rooms.Length + " rooms");
            Console.WriteLine("Distance to feasibility: " + Sum(c, 0, NHard));
            if (bDetail) for (int k = 0; k < NHard; k++) Console.WriteLine("  " + Terms[k] + ": " + c[k]);
            Console.WriteLine("Soft cost: " + Sum(c, NHard, c.Length));
            if (bDetail) for (int k = NHard; k < c.Length; k++) Console.WriteLine("  " + Terms[k] + ": " + c[k]);
        }

        private void Progress(int epoch, Stopwatch clock)
        {
            int[] c = Evaluate();
            Console.WriteLine("  epoch " + epoch + ", " + clock.Elapsed.TotalSeconds.ToString("F1", CultureInfo.InvariantCulture)
                + " s: distance to feasibility " + Sum(c, 0, NHard) + ", soft cost " + Sum(c, NHard, c.Length));
        }

        private LPos[] Positions()
        {
            LPos[] a = new LPos[exams.Length];
            // Move assigns a new LPos instead of changing the old one, so these entries keep the
            // positions of this moment.
            for (int i = 0; i < a.Length; i++) a[i] = exams[i].pos;
            return a;
        }

        private static int Pick(ArrayList suitable, int all, Random rnd)
        {
            // Returns a random entry of the suitable list, or any index below all when the list is
            // empty.
            return suitable.Count > 0 ? (int)suitable[rnd.Next(suitable.Count)] : rnd.Next(all);
        }

        /// <summary>Greedy start: exams with most conflicts first, each where it adds fewest clashes,
        /// overfull rooms and short periods.</summary>
        private void Construct()
        {
            ArrayList order = new ArrayList();
            for (int i = 0; i < exams.Length; i++) order.Add(new IndexValue(i, exams[i].ConflictExams.Count));
            order.Sort(new IndexValue.ivSortMethodDouble());
            foreach (IndexValue iv in order)
            {
                LExam e = exams[iv.Index];
                int bp = 0, br = 0, bh = int.MaxValue;
                for (int p = 0; p < periods.Length; p++)
                    for (int r = 0; r < rooms.Length; r++)
                    {
                        // h counts a too-short period, the room overflowing once this exam is
                        // added, and each conflicting exam already in period p. Unplaced exams
                        // never match p.
                        int h = (periods[p].Duration < e.Duration ? 1 : 0) + (rooms[r].Usage[p] + e.ClassSize > rooms[r].Capacity ? 1 : 0);
                        foreach (IndexValue cf in e.ConflictExams) if (exams[cf.Index].pos.pi == p) h++;
                        // Strict < keeps the first best place found, lowest period first and then
                        // lowest room.
                        if (h < bh) { bh = h; bp = p; br = r; }
                    }
                // Later exams see this placement through Usage and the exam positions.
                Move(iv.Index, bp, br);
            }
        }
    }
}
