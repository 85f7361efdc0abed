/*
 * Imports questions from an uploaded Word file. The upload is saved through AppHelper.SaveFile,
 * and the text of every paragraph is read with NPOI's XWPFDocument and joined together. The
 * combined text is then handed to DocImport.ProcessDoc.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using NPOI.XWPF.UserModel;
namespace exam.tech
{
    public class Pop_Import : System.Web.UI.Page
    {
        protected FileUpload FileUpload1;
        protected Button Button1;
        protected Label lbl_result;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string path=AppHelper.SaveFile(this.FileUpload1);

            StringBuilder str=new  StringBuilder();
                 using (FileStream fs = new FileStream(Server.MapPath(path), FileMode.Open))
                 {
       
       // Paragraph texts are appended with no separator, so each paragraph runs straight into the
       // next.
       XWPFDocument xtd = new XWPFDocument(fs);
    
            //将所有文本读出来
            foreach (XWPFParagraph pp in xtd.Paragraphs)
            
                str.Append(pp.ParagraphText);
            fs.Close();
                 }

            // ProcessDoc receives one string; the success link is shown whenever it returns
            // without throwing.
            DocImport.ProcessDoc(str.ToString());
            lbl_result.Text = "导入成功，点击<a target=_blank href=../exam/ques_lists.aspx>查看导入的题库</a>";
           
        }
    }
}
