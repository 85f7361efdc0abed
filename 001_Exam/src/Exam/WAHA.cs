/*
 * Plain data holders for an exam timetabling model: exams with their constraint lists, rooms with
 * per-time-slot usage and event lists, and time slots with date, start time, duration and penalty.
 * An exam's placement is an LPos pair of indices that starts at -1, -1 until assigned. IndexValue
 * pairs an index with an integer value and nests two comparers for sorting ArrayLists of such
 * pairs by either field.
 */
namespace Exam
{
    public class LExam
    {
        public int Duration;
        public int ClassSize;

        public System.Collections.ArrayList ConflictExams, SuitablePeriods, SuitableRooms;
        public System.Collections.ArrayList coincidenceExams, excludesExams, beforeExams,afterExams;
        public bool bExclusiveRoom, bLargestExams;
        
        public LPos pos;

        /// <summary>
        /// Duration is first zeroed and then set from lDuration, while ClassSize stays 0 until a
        /// caller sets it; every constraint list starts empty.
        /// </summary>
        public LExam(int lDuration)
        {
            Duration = 0; ClassSize = 0;
            ConflictExams = new System.Collections.ArrayList();
            SuitablePeriods = new System.Collections.ArrayList();
            SuitableRooms = new System.Collections.ArrayList();
            coincidenceExams = new System.Collections.ArrayList();
            excludesExams = new System.Collections.ArrayList();
            beforeExams = new System.Collections.ArrayList();
            afterExams = new System.Collections.ArrayList();
            bExclusiveRoom = false; bLargestExams = false;
            Duration = lDuration;
            this.pos = new LPos();
        }
    }
    public class LRoom
    {
        public int Capacity;
        public int penalty;
        public int[] Usage;
        public System.Collections.ArrayList[] Events;

        public LRoom(int lCapacity, int lpenalty, int lNumTimeSlots)
        {
            Capacity = lCapacity;
            this.penalty = lpenalty;
            // Both arrays get lNumTimeSlots + 1 entries, but the loop below only creates lists for
            // indices 0 through lNumTimeSlots - 1, so Events[lNumTimeSlots] holds no list.
            Usage = new int[lNumTimeSlots + 1];
            Events = new System.Collections.ArrayList[lNumTimeSlots + 1];
            for (int index = 0; index < lNumTimeSlots; index++) Events[index] = new System.Collections.ArrayList();
        }
    }
    public class LTimeSlot
    {
        public System.TimeSpan Time;
        public System.DateTime lDate;
        public int Duration, penalty;
        public bool bLastPeriods;

        public LTimeSlot(System.TimeSpan Time, System.DateTime lDate, int Duration, int penalty)
        {
            this.Time = Time;
            this.lDate = lDate;
            this.Duration = Duration;
            this.penalty = penalty;
        }
    }

    public class LPos
    {
        //represent position of the exam in a schedule
        public int pi;
        public int ri;

        /// <summary>
        /// A new LPos at -1, -1 marks an exam with no period or room index yet.
        /// </summary>
        public LPos()
        {
            pi = -1;
            ri = -1;
        }

        public LPos(int pi,int ri)
        {
            this.pi = pi;
            this.ri = ri;
        }
    }

    public class IndexValue
    {
        public int Index, Value;
        public IndexValue(int index, int value) { Index = index; Value = value;}

        //helper classes for sorting
        public class ivSortMethodIndex : System.Collections.IComparer
        {
            private int sortFactor;
            /// <summary>
            /// sortFactor is 1 for ascending and -1 for descending, so Compare flips sign: in
            /// descending mode, comparing Index 2 with Index 5 returns 1, placing 5 first.
            /// </summary>
            public ivSortMethodIndex(bool bAscending=true)
            {
                if (bAscending) sortFactor=1;
                else { sortFactor=-1;}
            }

            public int Compare(object x, object y)
            {
                // Both arguments are cast to IndexValue, so any other object type throws
                // InvalidCastException.
                if (((IndexValue)x).Index < ((IndexValue)y).Index)
                    return 0 - sortFactor;
                else if (((IndexValue)x).Index == ((IndexValue)y).Index)
                    return 0;
                else { return sortFactor;}
            }
        }

        public class ivSortMethodDouble : System.Collections.IComparer
        {
            private int sortFactor;
            /// <summary>
            /// Unlike the index comparer, this one defaults to descending and compares the integer
            /// Value fields, so the largest Value sorts first.
            /// </summary>
            public ivSortMethodDouble(bool bAscending = false)
            {
                if (bAscending) sortFactor = 1;
                else { sortFactor = -1; }
            }

            public int Compare(object x, object y)
            {
                if (((IndexValue)x).Value < ((IndexValue)y).Value)
                    return 0 - sortFactor;
                else if (((IndexValue)x).Value == ((IndexValue)y).Value)
                    return 0;
                else { return sortFactor; }
            }
        }
    }
}
