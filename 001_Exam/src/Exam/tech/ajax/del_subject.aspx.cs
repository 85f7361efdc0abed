/*
 * Deletes one activity subject by its autoid, together with its options. Options are keyed by the
 * subject's activeid and per-activity id rather than by autoid, so the batch looks that pair up
 * first. It deletes the options before removing the subject row that the lookup reads.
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
using NPOI.XWPF.UserModel;
using NPOI.SS.Formula.Eval;


namespace exam.tech.ajax
{
    public partial class del_subject : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            int autoid = int.Parse(Request["autoid"]);

            string sql = @"
declare @activeid int
declare @autoid int
declare @id int

set @autoid=" + autoid + @"
 
select @activeid=activeid, @id=id from survery_subjects where autoid=@autoid


delete from survery_options where activeid=@activeid and id=@id
delete from survery_subjects where autoid=@autoid 

";

            DBHelper.Instance.ExeNonquery(sql);

        }


    }
}
