/*
 * Lets an administrator edit two settings: the multi_sub_answer_type value kept in the web config,
 * and the text of app_data/source_cz.txt.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
namespace exam.Admin
{
    public partial class Exam_Setting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // If no item matches the stored value, FindByValue returns null and the exception
                // is swallowed, so the default selection stays.
                try { ddl_mul.Items.FindByValue(Helper.GetWebconfig("multi_sub_answer_type")).Selected = true; }
                catch { }

                string src = File.ReadAllText(Server.MapPath("~/app_data/source_cz.txt"));
                txt_source.Text = src;
            }
        }

        protected void btn_save_Click(object sender, EventArgs e)
        {
            // Saving writes the file and then the config value.
            File.WriteAllText(Server.MapPath("~/app_data/source_cz.txt"), txt_source.Text);
            Helper.UpdateWebconfig("multi_sub_answer_type", ddl_mul.SelectedItem.Value);
            Helper.Result(this, "更新成功");
        }
    }
}
