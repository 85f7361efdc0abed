/*
 * Prepares data for printing exam request forms. On load it settles the hospital, looks up the
 * print template path and fills xmlExamApplyNote with XML-like text for the ActiveX control. A
 * single ExamNo without BarFlag prints one ordinary request; BarFlag=true treats ExamNo as a
 * comma-terminated list, uses the barcode template and leaves out the item-level fields.
 * GetxmlExamApplyNo builds the IN-list condition, and GetxmlExamApplyNote runs the query, escapes
 * the text and writes one record element per row.
 */
using System;
using System.Data;
using HisControl;
using BLL.Admin;
using System.Web.UI;


namespace Web.Exam
{
    /// <summary>
    /// 检查申请单打印
    /// </summary>
    public partial class Exam_Apply_Print : System.Web.UI.Page
    {
        /// <summary>
        /// 打印模板路径
        /// </summary>
        protected string strPrtMPath = "";

        /// <summary>
        /// 传递给ActiveX控件的申请单数据
        /// </summary>
        protected string xmlExamApplyNote = "";

        /// <summary>
        /// Set to "true" only in barcode mode; stays empty otherwise.
        /// </summary>
        public string BarFlag = "";
        /// <summary>
        /// Hospital used for the template lookup and for both queries; Page_Load settles it before
        /// any of them runs.
        /// </summary>
        public string strHospitalID = "";

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A negative Expires value marks the response as already expired, on top of the
            // no-cache headers set below.
            Response.Expires = -1;
            //session判断
            HisLogin.ChkSession("");
            HisLogin.SetHeaderNoCache();

            // A HospitalID in the query string takes priority over the session hospital.
            if (Request.QueryString["HospitalID"] != null)
            {
                strHospitalID = Request.QueryString["HospitalID"].ToString();
            }
            else
            {
                strHospitalID = Session["HospitalID"].ToString();
            }
            //其他医院的申请单只打印本人在该院开立的（检查申请页跨院申请保存后打开本页），否则打印本院的
            if (!HisLogin.IsSessionHospital(strHospitalID) && !BLL.Exam.Exam_base.IsApplyOperator(Request.QueryString["ExamNo"], strHospitalID, Session["WorkerID"].ToString()))
            {
                // Falls back to the session hospital when the requested hospital is not the
                // session's and the worker did not open this ExamNo there. For example, with
                // session hospital A and query hospital B, a request opened by someone else in B
                // is printed with hospital A.
                strHospitalID = Session["HospitalID"].ToString();
            }
            //获得模板路径
            strPrtMPath = BLL.PrintModel.PrintModel.GetPrtMPath("13", "", strHospitalID);

            //只打印普通检查申请
            if (Request.QueryString["ExamNo"] != null && Request.QueryString["BarFlag"] == null)
            {
                // Ordinary print: the single ExamNo has its quotes doubled and is combined with
                // the hospital into the condition for the non-barcode query.
                string strExamNo = Request.QueryString["ExamNo"].ToString();
                string strCon = " and a.ExamNo='" + strExamNo.Replace("'", "''") + "' and a.hospitalid='" + strHospitalID.Replace("'", "''") + "'";
                xmlExamApplyNote = GetxmlExamApplyNote(strCon, false);
            }

            //条码打印
            if (Request.QueryString["ExamNo"] != null && Request.QueryString["BarFlag"] != null && Request.QueryString["BarFlag"].ToString() == "true")
            {
                // Barcode print requires BarFlag to be exactly "true"; any other BarFlag value
                // matches neither branch and leaves xmlExamApplyNote empty.
                BarFlag = "true";
                string strExamNo = Request.QueryString["ExamNo"].ToString();
                xmlExamApplyNote = GetxmlExamApplyNo(strExamNo);
                // Replaces the template path chosen above with the barcode template looked up by
                // name.
                strPrtMPath = BLL.PrintModel.PrintModel.GetPrtMPathByName("13", "条%码", "", strHospitalID);
            }
        }

        /// <summary>
        /// 根据申请单得到单个病人的申请信息
        /// </summary>
        /// <param name="strExamNo">申请单，例如：100101132013021800002,</param>
        /// <returns>Xml字符串 </returns>
        private string GetxmlExamApplyNo(string strExamNo)
        {
            // ExamNo must end with a comma because the loop skips the last split element: "A,B,"
            // gives "'A','B'", while "A,B" gives only "'A'". A value with no comma leaves the list
            // empty, and Substring(0, -1) then throws ArgumentOutOfRangeException.
            string[] examNos;
            examNos = strExamNo.Split(',');
            string strExamNoCon = "";
            for (int i = 0; i < examNos.Length - 1; i++)
            {
                strExamNoCon = strExamNoCon + "'" + examNos[i].Replace("'", "''") + "',";
            }
            //去掉最后一个逗号
            strExamNoCon = strExamNoCon.Substring(0, strExamNoCon.Length - 1);
            string strCon = "";
            // Each number is quoted with its quotes doubled, and the IN list is limited to the
            // chosen hospital.
            strCon = " and a.ExamNo in (" + strExamNoCon + ") and a.hospitalid='" + strHospitalID.Replace("'", "''") + "'";
            return GetxmlExamApplyNote(strCon, true);
        }

        /// <summary>
        /// 检查申请单打印
        /// </summary>
        /// <param name="strCon">向数据库取数据的条件</param>
        /// <param name="CoderFlag">true：勾选了条码打印，false:未勾选条码打印</param>
        /// <returns></returns>
        private string GetxmlExamApplyNote(string strCon, bool CoderFlag)
        {
            string strReturn = "";

            DataTable tblExamApply = null;
            // The barcode query and the ordinary query are separate; only the ordinary path reads
            // 序号, 检查名称 and the item fee columns below.
            if (CoderFlag)
            {
                tblExamApply = BLL.Exam.Exam_base.GetExamApplyNoteXmlPrint(strCon);
            }
            else
            {
                tblExamApply = BLL.Exam.Exam_base.GetExamApplyNoteXmlPrint2(strCon);
            }

            // String values are escaped in place with SecurityElement.Escape, which turns &, <, >,
            // quotes and apostrophes into entities so they can sit between tags; null and
            // non-string values are left as they are.
            foreach (DataRow row in tblExamApply.Rows)
            {
                foreach (DataColumn col in tblExamApply.Columns)
                {
                    if (col.DataType == typeof(string) && !row.IsNull(col))
                    {
                        row[col] = System.Security.SecurityElement.Escape(row[col].ToString());
                    }
                }
            }
            // The "\\r\\n" literals put a backslash followed by r, and a backslash followed by n,
            // into the text rather than a line break; only the "\t" after <Root> is a real tab
            // character.
            strReturn = "<Root>\t\\r\\n";
            for (int i = 0; i < tblExamApply.Rows.Count; i++)
            {
                // Record elements are named by row index: 记录0, 记录1 and so on.
                strReturn = strReturn + "  <记录" + i.ToString() + ">\\r\\n";
                strReturn = strReturn + "                 <检查申请号>" + tblExamApply.Rows[i]["检查申请号"].ToString() + "</检查申请号>\\r\\n";
                strReturn = strReturn + "                 <病人ID>" + tblExamApply.Rows[i]["病人ID"].ToString() + "</病人ID>\\r\\n";
                strReturn = strReturn + "                 <检查病人ID>" + tblExamApply.Rows[i]["检查病人ID"].ToString() + "</检查病人ID>\\r\\n";
                strReturn = strReturn + "                 <住院ID>" + tblExamApply.Rows[i]["住院ID"].ToString() + "</住院ID>\\r\\n";
                strReturn = strReturn + "                 <就诊号>" + tblExamApply.Rows[i]["就诊号"].ToString() + "</就诊号>\\r\\n";
                strReturn = strReturn + "                 <姓名>" + tblExamApply.Rows[i]["姓名"].ToString() + "</姓名>\\r\\n";
                strReturn = strReturn + "                 <费别>" + tblExamApply.Rows[i]["费别"].ToString() + "</费别>\\r\\n";
                strReturn = strReturn + "                 <性别>" + tblExamApply.Rows[i]["性别"].ToString() + "</性别> \\r\\n";
                strReturn = strReturn + "                 <出生日期>" + tblExamApply.Rows[i]["出生日期"].ToString() + "</出生日期> \\r\\n";
                strReturn = strReturn + "                 <年龄>" + tblExamApply.Rows[i]["年龄"].ToString() + "</年龄> \\r\\n";
                strReturn = strReturn + "                 <诊断>" + tblExamApply.Rows[i]["诊断"].ToString() + "</诊断>  \\r\\n";
                strReturn = strReturn + "                 <申请日期>" + tblExamApply.Rows[i]["申请日期"].ToString() + "</申请日期>\\r\\n";
                strReturn = strReturn + "                 <申请科室>" + tblExamApply.Rows[i]["申请科室"].ToString() + "</申请科室>\\r\\n";
                strReturn = strReturn + "                 <申请医生>" + tblExamApply.Rows[i]["申请医生"].ToString() + "</申请医生>\\r\\n";
                // Item-level fields are written only for ordinary prints.
                if (!CoderFlag)
                {
                    strReturn = strReturn + "                 <序号>" + tblExamApply.Rows[i]["序号"].ToString() + "</序号>\\r\\n";
                    strReturn = strReturn + "                 <检查名称>" + tblExamApply.Rows[i]["检查名称"].ToString() + "</检查名称>\\r\\n";
                    strReturn = strReturn + "                 <项目应收费用>" + tblExamApply.Rows[i]["项目应收费用"].ToString() + "</项目应收费用>\\r\\n";
                    strReturn = strReturn + "                 <项目实收费用>" + tblExamApply.Rows[i]["项目实收费用"].ToString() + "</项目实收费用>\\r\\n";
                }
                strReturn = strReturn + "                 <病人来源>" + tblExamApply.Rows[i]["病人来源"].ToString() + "</病人来源>\\r\\n";
                strReturn = strReturn + "                 <执行科室>" + tblExamApply.Rows[i]["执行科室"].ToString() + "</执行科室>\\r\\n";
                strReturn = strReturn + "                 <注意事项>" + tblExamApply.Rows[i]["注意事项"].ToString() + "</注意事项>\\r\\n";
                strReturn = strReturn + "                 <检查类别>" + tblExamApply.Rows[i]["检查类别"].ToString() + "</检查类别>\\r\\n";
                strReturn = strReturn + "                 <检查子类别>" + tblExamApply.Rows[i]["检查子类别"].ToString() + "</检查子类别>\\r\\n";
                strReturn = strReturn + "                 <临床症状>" + tblExamApply.Rows[i]["临床症状"].ToString() + "</临床症状>\\r\\n";
                strReturn = strReturn + "                 <总实收费用>" + tblExamApply.Rows[i]["总实收费用"].ToString() + "</总实收费用>\\r\\n";
                strReturn = strReturn + "                 <总应收费用>" + tblExamApply.Rows[i]["总应收费用"].ToString() + "</总应收费用>\\r\\n";
                strReturn = strReturn + "                 <医院ID>" + tblExamApply.Rows[i]["医院ID"].ToString() + "</医院ID>\\r\\n";
                strReturn = strReturn + "                 <医院名称>" + tblExamApply.Rows[i]["医院名称"].ToString() + "</医院名称>\\r\\n";
                strReturn = strReturn + "                 <床号>" + tblExamApply.Rows[i]["床号"].ToString() + "</床号>\\r\\n";
                strReturn = strReturn + "                 <体征>" + tblExamApply.Rows[i]["体征"].ToString() + "</体征>\\r\\n";
                strReturn = strReturn + "                 <相关化验结果>" + tblExamApply.Rows[i]["相关化验结果"].ToString() + "</相关化验结果>\\r\\n";
                strReturn = strReturn + "                 <其他诊断>" + tblExamApply.Rows[i]["其他诊断"].ToString() + "</其他诊断>\\r\\n";
                strReturn = strReturn + "                 <申请备注>" + tblExamApply.Rows[i]["申请备注"].ToString() + "</申请备注>\\r\\n";
                strReturn = strReturn + "    </记录" + i.ToString() + ">\\r\\n";
            }
            // With no rows, one placeholder record named 记录1 is emitted with "-" in every field,
            // so the control always receives at least one record.
            if (tblExamApply.Rows.Count == 0)
            {
                strReturn = strReturn + "  <记录1>\\r\\n";
                strReturn = strReturn + "                 <检查申请号>-</检查申请号>\\r\\n";
                strReturn = strReturn + "                 <病人ID>-</病人ID>\\r\\n";
                strReturn = strReturn + "                 <检查病人ID>-</检查病人ID>\\r\\n";
                strReturn = strReturn + "                 <住院ID>-</住院ID>\\r\\n";
                strReturn = strReturn + "                 <就诊号>-</就诊号>\\r\\n";
                strReturn = strReturn + "                 <姓名>-</姓名>\\r\\n";
                strReturn = strReturn + "                 <费别>-</费别>\\r\\n";
                strReturn = strReturn + "                 <性别>-</性别> \\r\\n";
                strReturn = strReturn + "                 <出生日期>-</出生日期> \\r\\n";
                strReturn = strReturn + "                 <年龄>-</年龄> \\r\\n";
                strReturn = strReturn + "                 <诊断>-</诊断>  \\r\\n";
                strReturn = strReturn + "                 <申请日期>-</申请日期>\\r\\n";
                strReturn = strReturn + "                 <申请科室>-</申请科室>\\r\\n";
                strReturn = strReturn + "                 <申请医生>-</申请医生>\\r\\n";
                strReturn = strReturn + "                 <序号>-</序号>\\r\\n";
                strReturn = strReturn + "                 <检查名称>-</检查名称>\\r\\n";
                strReturn = strReturn + "                 <项目应收费用>-</项目应收费用>\\r\\n";
                strReturn = strReturn + "                 <项目实收费用>-</项目实收费用>\\r\\n";
                strReturn = strReturn + "                 <病人来源>-</病人来源>\\r\\n";
                strReturn = strReturn + "                 <执行科室>-</执行科室>\\r\\n";
                strReturn = strReturn + "                 <注意事项>-</注意事项>\\r\\n";
                strReturn = strReturn + "                 <检查类别>-</检查类别>\\r\\n";
                strReturn = strReturn + "                 <检查子类别>-</检查子类别>\\r\\n";
                strReturn = strReturn + "                 <临床症状>-</临床症状>\\r\\n";
                strReturn = strReturn + "                 <费用>-</费用>\\r\\n";
                strReturn = strReturn + "                 <医院ID>-</医院ID>\\r\\n";
                strReturn = strReturn + "                 <医院名称>-</医院名称>\\r\\n";
                strReturn = strReturn + "                 <床号>-</床号>\\r\\n";
                strReturn = strReturn + "                 <体征>-</体征>\\r\\n";
                strReturn = strReturn + "                 <相关化验结果>-</相关化验结果>\\r\\n";
                strReturn = strReturn + "                 <其他诊断>-</其他诊断>\\r\\n";
                strReturn = strReturn + "                 <申请备注>-</申请备注>\\r\\n";
                strReturn = strReturn + "    </记录1>\\r\\n";
            }
            // Closes the root element in both the filled case and the placeholder case.
            strReturn = strReturn + " </Root> \\r\\n";
            return strReturn;
        }
    }
}
