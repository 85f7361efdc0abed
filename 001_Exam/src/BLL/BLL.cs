using System;
using DAL;

namespace BLL
{
    public class BLL
    {
        /// <summary>A new number of the kind (ExamNo, VisitNo, ExamLisPatID, ApplyID): the kind's prefix, today's date and
        /// a 5-digit serial that starts again each day, e.g. 100101132013021800002.</summary>
        public static string GetTempID(string kind, string hospitalID)
        {
            string today = DateTime.Now.ToString("yyyyMMdd");
            using (var db = new CBase())
            {
                db.BeginTransaction();
                int n = db.Execute("update G_B_TempID set SerialNo = case when IDDate = @p2 then SerialNo + 1 else 1 end, IDDate = @p2 where Kind = @p0 and HospitalID = @p1",
                    kind, hospitalID, today);
                if (n == 0) throw new InvalidOperationException("没有设置编号：" + kind);
                var row = db.Query("select Prefix, SerialNo from G_B_TempID where Kind = @p0 and HospitalID = @p1", kind, hospitalID).Rows[0];
                db.Commit();
                return row["Prefix"] + today + Convert.ToInt32(row["SerialNo"]).ToString("00000");
            }
        }
    }
}
