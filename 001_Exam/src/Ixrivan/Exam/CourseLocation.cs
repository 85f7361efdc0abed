/*
 * Exam_courselocation rows are exposed like courses, with two drop-down binding helpers. One lists
 * the current admin's rows through the base GetData(); the other lists the rows of a given user
 * id. Both show titles as text and ids as values.
 */
using Ixrivan.Application;
using Ixrivan.Exam.Application;
using Ixrivan.DB;

namespace Ixrivan.Exam {	
    public class CourseLocation:Table {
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

        public CourseLocation() {
            _objectName = "Exam_courselocation";
            _order = "xorder";
        }

        /// <summary>
        /// Takes the source's table name, sort column and the same column list instance; Title and
        /// XOrder keep their defaults.
        /// </summary>
        public CourseLocation(CourseLocation Course)
        {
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

        public void BindControl(System.Web.UI.WebControls.DropDownList control,string aid) {
            control.DataSource = GetData("",aid);
            control.DataTextField = "title";
            control.DataValueField = "id";
            control.DataBind();
        }
    }
}
