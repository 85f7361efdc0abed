using System;
using DAL;

namespace BLL.Admin
{
    public class CommonManage
    {
        /// <summary>The patient's prepay balance for the admission ("0" for an outpatient).</summary>
        public static double GetFeeTypeLeft(string patientID, string admissionID, string hospitalID)
        {
            object v = CBase.GetScalar("select sum(Balance) from Pat_Prepay where PatientID = @p0 and AdmissionID = @p1 and HospitalID = @p2", patientID, admissionID, hospitalID);
            return v == null ? 0 : Convert.ToDouble(v);
        }
    }
}
