using System.Web;

namespace HisControl
{
    /// <summary>The hospital screens' sign-in check: who has not signed in (no HospitalID in the session) goes to the sign-in page.</summary>
    public static class HisLogin
    {
        public const string LoginPage = "~/Web/Login.aspx";

        /// <summary>Sends a visitor without a session to the sign-in page (flag: "" for the screens, "1" for those a third party opens).</summary>
        public static void ChkSession(string flag)
        {
            if (SessionHospitalID() == null)
                HttpContext.Current.Response.Redirect(LoginPage, true);
        }

        /// <summary>The signed-in session's hospital, or null without a signed-in session: the ajax methods and handlers answer only for it.</summary>
        public static string SessionHospitalID()
        {
            var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            return session == null || session["HospitalID"] == null || session["WorkerID"] == null ? null : session["HospitalID"].ToString();
        }

        /// <summary>Whether the session is signed in to the given hospital: the patient-data ajax methods answer only for it.</summary>
        public static bool IsSessionHospital(string hospitalID)
        {
            string sessionHospitalID = SessionHospitalID();
            return sessionHospitalID != null && sessionHospitalID == hospitalID;
        }

        public static void SetHeaderNoCache()
        {
            var response = HttpContext.Current.Response;
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Cache.SetNoStore();
            response.Expires = -1;
        }
    }
}
