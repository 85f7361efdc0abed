/*
 * Exam_course rows are wrapped as a Table subclass with title and order properties. The binding
 * helper fills a drop-down with titles as text and ids as values, using the base GetData that
 * limits rows to the current admin's teacherid.
 */
using Ixrivan.Application;
using Ixrivan.Exam.Application;
using Ixrivan.DB;

namespace Ixrivan.Exam {	
    public class Course:Table {
        private string _title;
        private int _xOrder;
        
        public string Title {
            get {
                return _title;
            }
            set {
                _title = value;
            }
        }

        public int XOrder {
            get {
                return _xOrder;
            }
            set {
                _xOrder = value;
            }
        }

        public Course() {
            _objectName = "Exam_course";
            _order = "xorder";
        }

        /// <summary>
        /// Takes the source's table name, sort column and the same column list instance; Title and
        /// XOrder keep their defaults.
        /// </summary>
        public Course(Course Course) {
            _objectName=Course._objectName;
            _order=Course._order;
            _columns=Course._columns;
        }

        public void BindControl(System.Web.UI.WebControls.DropDownList control) {
            control.DataSource = GetData();
            control.DataTextField = "title";
            control.DataValueField = "id";
            control.DataBind();
        }
    }
}
