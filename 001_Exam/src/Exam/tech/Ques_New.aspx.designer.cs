namespace exam.tech
{
    public partial class Ques_New
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_qtype;
        protected global::System.Web.UI.WebControls.DropDownList ddl_col;
        protected global::System.Web.UI.WebControls.TextBox txt_score;
        protected global::System.Web.UI.WebControls.DropDownList ddl_year;
        protected global::System.Web.UI.WebControls.DropDownList ddl_source;
        protected global::System.Web.UI.WebControls.DropDownList ddl_hard;
        protected global::System.Web.UI.WebControls.DropDownList ddl_province;
        protected global::System.Web.UI.WebControls.DropDownList ddl_grade;
        protected global::System.Web.UI.WebControls.Literal lt_cat;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_question;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_option1;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_option2;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_option3;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_option4;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_option5;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_option6;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_answer;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_analyse;
        protected global::System.Web.UI.WebControls.TextBox txt_papername;
        protected global::System.Web.UI.WebControls.TextBox txt_videopath;
        protected global::System.Web.UI.WebControls.TextBox txt_videoname;
        protected global::System.Web.UI.WebControls.TextBox txt_tags;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_add;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_edit;
    }
}
