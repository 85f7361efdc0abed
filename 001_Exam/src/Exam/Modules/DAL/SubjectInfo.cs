/*
 * Holds one subject's id and display name, as SubjectDAL.GetSubjectInfo fills them from the
 * Subject table.
 */
namespace Exam.Modules.DAL
{
    public class SubjectInfo
    {
        private string _Subject_Id;
        public string Subject_Id 
        {
            get { return _Subject_Id; }
            set { _Subject_Id = value; }
        }
        private string _Name;
        public string Name 
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }
}
