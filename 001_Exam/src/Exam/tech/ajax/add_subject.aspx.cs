/*
 * Copies a bank question from paper_subjects into an activity, given the request values id and
 * activeid. The batch numbers the subject as the activity's highest subject id plus one, or 1 when
 * it has none; existing ids 1 to 4 give 5. It stores the bank id in paperid and coursename in
 * qtype, then copies the bank options under the same number.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DNHelper;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.Security;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Mail;

namespace exam.tech.ajax
{
    public partial class add_subject : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {

            // int.Parse rejects non-numeric input before the values go into the SQL text.
            int id = int.Parse(Request["id"]);
            int activeid = int.Parse(Request["activeid"]);

            string sql = @"
declare @id int
declare @cid int  
declare @activeid int
declare @newid int

set @id=" + id + @"
set @activeid=" + activeid + @"

select @cid=max(id) from survery_subjects where activeid=@activeid   
  if(@cid is null)
   set @cid=1 
 else
 set @cid=@cid+1
        

insert into survery_subjects (id,subject,types,activeid,typesname,col,IsSingleRow,points,answer,analyse,qtype,paperid)
select @cid, subject,types,@activeid,typesname,col,IsSingleRow,points,answer,analyse,coursename,id from paper_subjects where id=@id  select @newid=SCOPE_IDENTITY(); 

insert into survery_options (id,item,activeid,alpha)
select @cid, item, @activeid,alpha from paper_options where subjectid=@id

";


            DBHelper.Instance.ExeNonquery(sql);
             



        }


    }
}
