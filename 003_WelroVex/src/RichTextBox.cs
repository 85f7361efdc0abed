using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace WelroVex
{
	/// <summary>
	/// RichTextBox 的摘要说明。
	/// </summary>
    public class RichTextBox : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        #region html码
        /// <summary>
        /// Markup template for the whole editor. CreateChildControls replaces every {Name}
        /// placeholder: SysFolder, Width, Height, FrameShadow, StatusBar, Shadow, BackColor,
        /// EditBorderColor and TextBox. A placeholder that is not replaced is emitted as literal
        /// text. The script puts the iframe EditContent into designMode, fills it with the hidden
        /// field's value, and copies the frame body back to that field on blur. It copies innerHTML
        /// while bMode is true and innerText in source mode; in preview, which shows the field's
        /// value, it copies nothing. So the posted value is whatever the frame held at its last blur.
        /// The ids EditContent, htmlOnly and status1 to status3, and the
        /// script's global function names, are fixed text, not derived from the control id. setMode
        /// disables the children of htmlOnly whenever the mode is not edit.
        /// </summary>
        public const string str_HtmlOutput = @"
        <!--RichTextBox由示例作者版权所有，未经同意不得以任何形式传播本产品。-->
		<TABLE width={Width}px style=border-style:None;border-width:0px;border-color:#dddddd height={Height}px border=0 cellPadding=""0"" cellSpacing=""0"" title=>
		<tr>
		<TD colspan=""2"" style=""BACKGROUND-COLOR: #efefef""><style>
		TABLE {
		FONT: 9pt 宋体,Verdana,Arial
		}
		SELECT {
		FONT: 9pt 宋体,Verdana,Arial; Color:#000000
		}
		.outcolor{border:1 double;border-color:#dddddd #dddddd #dddddd #dddddd;cursor:hand;background:efefef}
		.overcolor{border:1 double;border-color:#ffffff #999999 #999999 #ffffff;cursor:hand;background:dddddd}
		.clickcolor{border:1 double;border-color:#999999 #ffffff #ffffff #999999;cursor:hand;background:dddddd}
		</style><TABLE border=0 width=100% height=100%>
		<TR>
		<TD> </td>
		<td> <table border=0 cellPadding=0 cellSpacing=0 width=""100%"">
		<tbody>
		<tr>
		<td width=196px id=htmlOnly> <select onchange=""format('formatblock',this[this.selectedIndex].value);this.selectedIndex=0"">
		<option>段落格式
		<option value=""&lt;P&gt;"">普通
		<option value=""&lt;H1&gt;"">标题一
		<option value=""&lt;H2&gt;"">标题二
		<option value=""&lt;H3&gt;"">标题三
		<option value=""&lt;H4&gt;"">标题四
		<option value=""&lt;H5&gt;"">标题五
		<option value=""&lt;H6&gt;"">标题六
		<option value=""&lt;p&gt;"">段落
		<option value=""&lt;dd&gt;"">定义
		<option value=""&lt;dt&gt;"">术语定义
		<option value=""&lt;dir&gt;"">目录列表
		<option value=""&lt;menu&gt;"">菜单列表
		<option value=""&lt;PRE&gt;"">已编排格式</select> <select onchange=""specialtype(this[this.selectedIndex].value);this.selectedIndex=0"">
		<option>特殊字体格式
		<option value=""sup"">上标
		<option value=""sub"">下标
		<option value=""address"">地址
		<option value=""blink"">闪烁
		<option value=""marquee"">移动
		<option value=""marquee2"">飞行
		<option value=""del"">删除线
		<option value=""big"">增大字体
		<option value=""small"">减小字体
		</select>
		<select onchange=""format('fontname',this[this.selectedIndex].value);this.selectedIndex=0"">
		<option selected>选择字体
		<option value=""custom"">自定义字体
		<option value=""removeFormat"">默认字体
		<option value=""宋体"">宋体
		<option value=""黑体"">黑体
		<option value=""隶书"">隶书
		<option value=""幼圆"">幼圆
		<option value=""楷体_GB2312"">楷体
		<option value=""仿宋_GB2312"">仿宋
		<option value=""新宋体"">新宋体
		<option value=""华文彩云"">华文彩云
		<option value=""华文仿宋"">华文仿宋
		<option value=""华文新魏"">华文新魏
		<option value=""Arial"">Arial
		<option value=""Arial Black"">Arial Black
		<option value=""Arial Narrow"">Arial Narrow
		<option value=""Century"">Century
		<option value=""Courier New"">Courier New
		<option value=""Georgia"">Georgia
		<option value=""Impact"">Impact
		<option value=""Lucida Console"">Lucida Console
		<option value=""MS Sans Serif"">MS Sans Serif
		<option value=""System"">System
		<option value=""Symbol"">Symbol
		<option value=""Tahoma"">Tahoma
		<option value=""Times New Roman"">Times New Roman&nbsp;
		&nbsp;
		<option value=""Verdana"">Verdana
		<option value=""Webdings"">Webdings
		<option value=""Wingdings"">Wingdings</option>
		</select> <select onchange=""format('fontSize',this[this.selectedIndex].value);this.selectedIndex=0"">
		<option selected>字号
		<option value=""removeFormat"">默认
		<option value=""1"">1
		<option value=""2"">2
		<option value=""3"">3
		<option value=""4"">4
		<option value=""5"">5
		<option value=""6"">6
		<option value=""7"">7 </select> </td>
		<td>
		<table border=0 width=100%>
		<tr>
		<td> <img width=""16"" height=""16"" src=""{SysFolder}img/justifyleft.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('justifyleft');"" unselectable=""on"" title=""向左对齐"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/justifycenter.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('justifycenter');"" unselectable=""on"" title=""向中靠"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/justifyright.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('justifyright');"" unselectable=""on"" title=""向右对齐"" hspace=""2"" vspace=""0"">
		<img width=""16"" height=""16"" src=""{SysFolder}img/insertorderedlist.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('insertorderedlist');"" unselectable=""on"" title=""列表项"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/insertunorderedlist.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('insertunorderedlist');"" unselectable=""on"" title=""编号列表"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/outdent.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('outdent');"" unselectable=""on"" title=""取消缩进"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/indent.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('indent');"" unselectable=""on"" title=""缩进"" hspace=""2"" vspace=""0"">
		<img width=""16"" height=""16"" src=""{SysFolder}img/undo.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('undo');"" unselectable=""on"" title=""撤消"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/redo.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('redo');"" unselectable=""on"" title=""恢复"" hspace=""2"" vspace=""0"">
		<img width=""16"" height=""16"" src=""{SysFolder}img/delete.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('delete');"" unselectable=""on"" title=""删除"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/cut.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('cut');"" unselectable=""on"" title=""剪切"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/copy.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('copy');"" unselectable=""on"" title=""复制"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/paste.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('paste');"" unselectable=""on"" title=""粘贴"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/printer.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';format('print');"" title=""打印全页"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/help.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';viewHelp();"" title=""在线帮助中心"" hspace=""2"" vspace=""0""><br>
		<img width=""16"" height=""16"" src=""{SysFolder}img/bold.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('bold');"" unselectable=""on"" title=""粗体"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/italic.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('italic');"" unselectable=""on"" title=""斜体"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/underline.gif"" class=""outcolor"" onmouseover=""this.className='overcolor';"" onmouseout=""this.className='outcolor';"" onclick=""this.className='clickcolor';format('underline');"" unselectable=""on"" title=""下划线"" hspace=""2"" vspace=""0"">
		<img width=""16"" height=""16"" src=""{SysFolder}img/inserthorizontalrule.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';create('inserthorizontalrule');"" unselectable=""on"" title=""插入水平线"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/createlink.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';create('createlink');"" unselectable=""on"" title=""插入或修改超链接"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/insertimage.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';;openDialog('char','252','178');"" title=""插入或修改特殊符号"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/media.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';checkType();"" title=""插入自动播放的媒体文件"" hspace=""2"" vspace=""0"">
		<img width=""16"" height=""16"" src=""{SysFolder}img/font.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';openDialog('fontcolor','200','185');"" title=""设置字体颜色"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/bgcolor.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';openDialog('bgcolor','200','185');"" title=""设置表格或字体的背景色"" hspace=""2"" vspace=""0"">
		<img width=""16"" height=""16"" src=""{SysFolder}img/date.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';inserObject('nowdate');"" title=""插入当前日期"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/time.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';inserObject('nowtime');"" title=""插入当前时间"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/table.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';inserTables('315','190');"" title=""插入或修改网页表格"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/excel.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';inserObject('excel');"" title=""插入Excel表格"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/upload.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';openDialog('uploadface','200','120');"" title=""插入上传文件"" hspace=""2"" vspace=""0""><img width=""16"" height=""16"" src=""{SysFolder}img/emot.gif"" class=""outcolor"" onMouseOver=""this.className='overcolor';"" onMouseOut=""this.className='outcolor';"" onClick=""this.className='clickcolor';;openDialog('emot','170','155');"" title=""插入表情图标"" hspace=""2"" vspace=""0"">
		</td></tr>
		</table>
		</td>
		</tr>
		</tbody>
		</table></td>
		</tr>
		</TABLE></TD>
		</TR>
		<TR>
		<TD height=""100%"" colspan=""2"" style=""HEIGHT: 80%""> <TABLE width=""100%"" height=""100%"" border=0 cellPadding=""0"" cellSpacing=""0"" style=""BORDER-RIGHT: 0px solid; BORDER-TOP: 0px solid; BORDER-LEFT: 0px solid;BORDER-BOTTOM: 0px solid; BORDER-COLLAPSE: collapse"">
		<TR>
		<TD bordercolor={EditBorderColor} style=""BORDER-RIGHT:1px double; BORDER-TOP:1px double; BORDER-LEFT:1px double; BORDER-BOTTOM:1px double""><IFRAME id=""EditContent"" width=""100%"" height=""100%"" frameBorder={FrameShadow}px onblur=""CopyEditContent();""></IFRAME></TD>
		</TR>
		<!--RichTextBox客户端控制，示例作者版权所有。-->
		<script language=""JavaScript"" type=""text/javascript"" >
		var sHeader='<meta http-equiv=""Content-Language"" content=""zh-cn"">'+
		'<META content=""RichTextBox控件""! name=description><LINK href=""{SysFolder}css/style.css"" type=text/css rel=stylesheet>'+
		'<body style=""SCROLLBAR-FACE-COLOR: #ffffff; SCROLLBAR-HIGHLIGHT-COLOR: #9e9e9e; SCROLLBAR-SHADOW-COLOR: #9e9e9e; SCROLLBAR-3DLIGHT-COLOR: #ffffff; SCROLLBAR-ARROW-COLOR: #9e9e9e; SCROLLBAR-TRACK-COLOR: #eaeaea; SCROLLBAR-DARKSHADOW-COLOR: #eaeaea"" topmargin=""0"" leftmargin=""0"" bgcolor={BackColor} onConTextMenu=""event.returnValue=false;"">';
		var bMode=true,sel=null,EditMode=""EDIT"";
		if (EditContent.value == null) EditContent.value = EditContent.innerHTML;
		idEdit = EditContent;
		idEdit.document.designMode=""On"";
		idEdit.document.open();
		idEdit.document.write(sHeader+(document.getElementById('{TextBox}')).value)
		idEdit.document.close();
		idEdit.focus();
		function Error() {
		if (bMode) return true;
		alert(""需转换为编辑状态后才能使用编辑功能！"");
		idEdit.focus();
		return false;
		}
		function getEl(sTag,start) {
		while ((start!=null) && (start.tagName!=sTag))
		start = start.parentElement
		return start
		}
		function format(what,opt) {
		if (!Error()) return;
		idEdit.focus();
		if (opt==""removeFormat""){
		what=opt;opt=null;
		}
		if (opt==""custom""){
		opt=prompt(""请输入系统已安装字体的名称: "",""宋体"");
		if (!opt) return;
		}
		if (opt==null) idEdit.document.execCommand(what)
		else           idEdit.document.execCommand(what,"""",opt)
		sel=null;
		}
		function create(what) {
		if (!Error()) return;
		idEdit.focus();
		idEdit.document.execCommand(what, true);
		}
		function CopyEditContent()
		{
		if(bMode)
		{
		document.getElementById('{TextBox}').value = idEdit.document.body.innerHTML;
		}
		else if(EditMode==""SOURCE"")
		{
		document.getElementById('{TextBox}').value = idEdit.document.body.innerText;
		}
		}
		function specialtype(Mark){
		if (!Error()) return;
		var sel,RangeType;
		sel = idEdit.document.selection.createRange();
		RangeType = idEdit.document.selection.type;
		if (RangeType == ""Text""&&Mark!=""marquee2""&&Mark!=""marquee""){
		sel.pasteHTML(""<"" + Mark + "">"" + sel.text + ""</"" + Mark + "">"");
		sel.select();
		}
		else
		if (RangeType==""Text""&&Mark==""marquee2""||RangeType==""Text""&&Mark==""marquee"")
		{
		var speed=prompt(""请输入文字移动或飞行的速度(0-255): "",""3"");
		if (!speed) return;
		if (speed!=null) {
		sel.pasteHTML(""<marquee behavior=alternate scrollamount="" + speed + "">"" + sel.text + ""</marquee>"");
		}
		sel.select();
		}
		idEdit.focus();
		}
		function viewHelp() {
		window.open(""{SysFolder}help.aspx"","""",""height=330,width=250,resizable=no,scrollbars=yes,status=no"")
		}
		function inserTables(opw,oph) {
		if (!Error()) return;
		var oSel=GetSelection();
		var el = null;
		if (oSel.parentElement != null) {
		el =  GetElement(oSel.parentElement(),""TD"");
		if (!el) el =  GetElement(oSel.parentElement(),""TH"");
		if (!el) el =  GetElement(oSel.parentElement(),""TR"");
		if (!el) el =  GetElement(oSel.parentElement(),""TABLE"");
		}
		else
		el = GetElement(oSel.item(0),""TABLE"");
		if (el){
		var tables = new Array;
		tables[0]=el.rows.length;
		tables[1]=el.rows[0].cells.length;
		tables[2]=el.background;
		tables[3]=el.border;
		tables[4]=el.bgColor;
		tables[5]=el.cellPadding;
		tables[6]=el.cellSpacing;
		tables[7]=el.borderColor;
		var arr = new Array;
		arr = showModalDialog(""{SysFolder}tableface.aspx"",tables,""dialogWidth:""+opw+""pt;dialogHeight:""+oph+""pt;status:0"");
		if (!arr) return;
		el.cellPadding=arr[0];
		el.cellSpacing=arr[1];
		el.border=arr[2];
		el.className=arr[3];
		el.borderColor=arr[4];
		el.bgColor=arr[5];
		el.background=arr[6];
		for (var i=el.rows.length;i>arr[7];i--){
		el.deleteRow();
		}
		for (var i=el.rows[0].cells.length;i>arr[8];i--){
		for(var j=0;j<el.rows.length;j++){
		el.rows(j).deleteCell(1);
		}
		}
		for (var i=el.rows.length;i<arr[7];i++){
		var elRow=el.insertRow();
		for(var j=0;j<el.rows[0].cells.length;j++){
		var elCell=elRow.insertCell();
		elCell.innerHTML=""&nbsp;"";
		}
		}
		for (var i=el.rows[0].cells.length;i<arr[8];i++){
		for(var j=0;j<el.rows.length;j++){
		var elCell=el.rows[j].insertCell();
		elCell.innerHTML=""&nbsp;""
		}
		}
		}
		else {
		var arr = showModalDialog(""{SysFolder}tableface.aspx"",null,""dialogWidth:""+opw+""pt;dialogHeight:""+oph+""pt;status:0"");
		if (!arr) return;
		inserObject('table',arr);
		}
		idEdit.focus();
		}
		function openDialog(url,opw,oph) {
		if (!Error()) return;
		var arr = showModalDialog(""{SysFolder}""+url+"".aspx"",url,""dialogWidth:""+opw+""pt;dialogHeight:""+oph+""pt;status:0"");
		if (arr!=null&&arr!="""") {
		switch(url){
		case ""fontcolor"":
		format('forecolor',arr);
		break;
		case ""bgcolor"":
		inserObject('bgcolor',arr);
		break;
		case ""uploadface"":
		checkType(""{SysFolder}""+arr);
		break;
        case ""char"":
		inserObject('char',arr);
		break;
		case ""emot"":
		inserObject('emot',arr);
		break;
		case ""calculator"":
		inserObject('calculator',arr);
		break;
		default:
		alert(""错误参数调用！"");
		break;
		}
		}
		else idEdit.focus();
		}
		var sourceselectok;
		function sourceshow(){
		if(document.all.sourceselect.style.visibility=='hidden')document.all.sourceselect.style.visibility='visible';
		else document.all.sourceselect.style.visibility='hidden';
		sourceselectok = 0;
		sourceing=setInterval(""sourcehidden()"",5);
		}
		function sourcehidden(){
		if (sourceselectok>=500) {
		if (window.sourceing) clearInterval(sourceing)
		document.all.sourceselect.style.visibility='hidden';
		}
		sourceselectok++;
		}
		function clearEdit(){
		idEdit.document.open();
		idEdit.document.write(sHeader)
		idEdit.document.close();
		}
		function selectAll(){
		idEdit.document.all[0].innerHTML.select();
		}
		function inserObject(obj,objvalue) {
		if (!Error()) return;
		idEdit.focus();
		switch(obj){
		case ""table"":
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(objvalue);
		break;
		case ""excel"":
		var oSel=GetSelection();
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<object classid='clsid:0002E510-0000-0000-C000-000000000046' id='Spreadsheet1' codebase='file:\\fileserver.example\software\office2000\msowc.cab' width='100%' height='250'><param name='HTMLURL' value><param name='HTMLData' value='&lt;html xmlns:x=&quot;urn:schemas-microsoft-com:office:excel&quot;xmlns=&quot;http://www.w3.org/TR/REC-html40&quot;&gt;&lt;head&gt;&lt;style type=&quot;text/css&quot;&gt;&lt;!--tr{mso-height-source:auto;}td{black-space:nowrap;}.wc4590F88{black-space:nowrap;font-family:宋体;mso-number-format:General;font-size:auto;font-weight:auto;font-style:auto;text-decoration:auto;mso-background-source:auto;mso-pattern:auto;mso-color-source:auto;text-align:general;vertical-align:bottom;border-top:none;border-left:none;border-right:none;border-bottom:none;mso-protection:locked;}--&gt;&lt;/style&gt;&lt;/head&gt;&lt;body&gt;&lt;!--[if gte mso 9]&gt;&lt;xml&gt;&lt;x:ExcelWorkbook&gt;&lt;x:ExcelWorksheets&gt;&lt;x:ExcelWorksheet&gt;&lt;x:OWCVersion&gt;9.0.0.2710&lt;/x:OWCVersion&gt;&lt;x:Label Style='border-top:solid .5pt silver;border-left:solid .5pt silver;border-right:solid .5pt silver;border-bottom:solid .5pt silver'&gt;&lt;x:Caption&gt;Microsoft Office Spreadsheet&lt;/x:Caption&gt; &lt;/x:Label&gt;&lt;x:Name&gt;Sheet1&lt;/x:Name&gt;&lt;x:WorksheetOptions&gt;&lt;x:Selected/&gt;&lt;x:Height&gt;7620&lt;/x:Height&gt;""+
		""&lt;x:Width&gt;15240&lt;/x:Width&gt;&lt;x:TopRowVisible&gt;0&lt;/x:TopRowVisible&gt;&lt;x:LeftColumnVisible&gt;0&lt;/x:LeftColumnVisible&gt; &lt;x:ProtectContents&gt;False&lt;/x:ProtectContents&gt; &lt;x:DefaultRowHeight&gt;210&lt;/x:DefaultRowHeight&gt; &lt;x:StandardWidth&gt;2389&lt;/x:StandardWidth&gt; &lt;/x:WorksheetOptions&gt; &lt;/x:ExcelWorksheet&gt;&lt;/x:ExcelWorksheets&gt; &lt;x:MaxHeight&gt;80%&lt;/x:MaxHeight&gt;&lt;x:MaxWidth&gt;80%&lt;/x:MaxWidth&gt;&lt;/x:ExcelWorkbook&gt;&lt;/xml&gt;&lt;![endif]--&gt;&lt;table class=wc4590F88 x:str&gt;&lt;col width=&quot;56&quot;&gt;&lt;tr height=&quot;14&quot;&gt;&lt;td&gt;&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;&lt;/body&gt;&lt;/html&gt;'> <param name='DataType' value='HTMLDATA'> <param name='AutoFit' value='0'><param name='DisplayColHeaders' value='-1'><param name='DisplayGridlines' value='-1'><param name='DisplayHorizontalScrollBar' value='-1'><param name='DisplayRowHeaders' value='-1'><param name='DisplayTitleBar' value='-1'><param name='DisplayToolbar' value='-1'><param name='DisplayVerticalScrollBar' value='-1'> <param name='EnableAutoCalculate' value='-1'> <param name='EnableEvents' value='-1'><param name='MoveAfterReturn' value='-1'><param name='MoveAfterReturnDirection' value='0'><param name='RightToLeft' value='0'><param name='ViewableRange' value='1:65536'></object>"");
		break;
		case ""nowdate"":
		var d = new Date();
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(d.toLocaleDateString());
		break;
		case ""nowtime"":
		var d = new Date();
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(d.toLocaleTimeString());
		break;
		case ""swf"":
		if (objvalue==null){
		url=prompt(""请输入SWF文件地址(*.SWF): "",""http://"");
		if(!url) return;
		}
		else url=objvalue;
		swfw=prompt(""请输入Flash播放器宽度(单位:像素): "",""300"");
		if(!swfw) return;
		swfh=prompt(""请输入Flash播放器高度(单位:像素): "",""200"");
		if(!swfh) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<OBJECT codeBase=http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=4,0,2,0 classid=clsid:D27CDB6E-AE6D-11cf-96B8-444553540000 width=""+swfw+"" height=""+swfh+""><PARAM NAME=movie VALUE=""+url+""><PARAM NAME=quality VALUE=high><embed src=""+url+"" quality=high pluginspage='http://www.macromedia.com/shockwave/download/index.cgi?P1_Prod_Version=ShockwaveFlash' type='application/x-shockwave-flash' width=""+swfw+"" height=""+swfh+"">""+url+""</embed></OBJECT>"");
		break;
		case ""rm"":
		if (objvalue==null) {
		url=prompt(""请输入RM文件地址(*.RM): "",""http://"");
		if(!url) return;
		}
		else url=objvalue;
		rmw=prompt(""请输入RealPlay播放器宽度(单位:像素): "",""500"");
		if(!rmw) return;
		rmh=prompt(""请输入RealPlay播放器高度(单位:像素): "",""300"");
		if(!rmh) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA class=OBJECT id=RAOCX width=""+rmw+"" height=""+rmh+""><PARAM NAME=SRC VALUE=""+url+""><PARAM NAME=CONSOLE VALUE=Clip1><PARAM NAME=CONTROLS VALUE=imagewindow><PARAM NAME=AUTOSTART VALUE=true></OBJECT><br><OBJECT classid=CLSID:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA height=32 id=video2 width=""+rmw+""><PARAM name=src value=""+url+""><PARAM NAME=AUTOSTART VALUE=-1><PARAM NAME=CONTROLS VALUE=controlpanel><PARAM NAME=CONSOLE VALUE=Clip1></OBJECT>"");
		break;
		case ""music"":
		if (objvalue==null) {
		url=prompt(""请输入音频文件地址(*.MP3,*.WAV,*.MID,*.MIDI,*.RA): "",""http://"");
		if(!url) return;
		}
		else url=objvalue;
		muw=prompt(""请输入音频播放器宽度(单位:像素): "",""320"");
		if(!muw) return;
		muh=prompt(""请输入音频播放器高度(单位:像素): "",""70"");
		if(!muh) return;
		muv=prompt(""请输入音频播放器默认音量(0-100): "",""90"");
		if(!muv) return;
		if(confirm(""插入音频是否需要无限循环播放？"")){
		mloop=true;
		}
		else{
		mloop=false;
		}
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<EMBED src=""+url+"" width=""+muw+"" height=""+muh+"" autostart=true loop=""+mloop+"" volume=""+muv+"">"");
		break;
		case ""video"":
		if (objvalue==null) {
		url=prompt(""请输入视频文件地址:(*.AVI,*.MPG,*.MPEG"",""http://"");
		if(!url) return;
		}
		else url=objvalue;
		vdw=prompt(""请输入视频播放器宽度(单位:像素): "",""300"");
		if(!vdw) return;
		vdh=prompt(""请输入视频播放器高度(单位:像素): "",""300"");
		if(!vdh) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<EMBED src=""+url+"" width=""+vdw+"" height=""+vdh+"" autostart=true loop=false>"");
		break;
		case ""mp"":
		if (objvalue==null) {
		url=prompt(""请输入微软媒体文件地址(*.ASF,*.ASX,*.WMA,*.AVI): "",""http://"");
		if(!url) return;
		}
		else url=objvalue;
		mpw=prompt(""请输入微软媒体播放器宽度(单位:像素): "",""365"");
		if(!mpw) return;
		mph=prompt(""请输入微软媒体播放器高度(单位:像素): "",""320"");
		if(!mph) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML('<object classid=""clsid:22D6F312-B0F6-11D0-94AB-0080C74C7E95"" id=MediaPlayer1 codebase=""http://activex.microsoft.com/activex/controls/mplayer/en/nsmp2inf.cab#Version=6,1,5,217""standby=""正在加载微软媒体播放器组件......"" type=""application/x-oleobject"" width='+mpw+' height='+mph+' VIEWASTEXT><PARAM NAME=""AutoSize"" VALUE=""0""><PARAM NAME=""Filename"" VALUE=""'+url+'""><PARAM NAME=""ShowStatusBar"" VALUE=""-1""></object>');
		break;
		case ""qt"":
		if (objvalue==null) {
		url=prompt(""请输入QuickTime文件地址(*.MOV): "",""http://"");
		if(!url) return;
		}
		else url=objvalue;
		qtw=prompt(""请输入QuickTime播放器宽度(单位:像素): "",""500"");
		if(!qtw) return;
		qth=prompt(""请输入QuickTime播放器高度(单位:像素): "",""300"");
		if(!qth) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<embed src=""+url+"" width=""+qtw+"" height=""+qth+"" autoplay=true loop=false controller=true playeveryframe=false cache=false scale=TOFIT bgcolor=#000000 kioskmode=false targetcache=false pluginspage=http://www.apple.com/quicktime/>"");
		break;
		case ""img"":
		imgalt=prompt(""请输入插入图片的注释文字(可以不填): "","""");
		if(imgalt==null) return;
		sel = idEdit.document.selection.createRange();
		if (imgalt==""""){
		sel.pasteHTML(""<img src=""+ objvalue +"">"");
		} else sel.pasteHTML(""<img src=""+ objvalue +"" alt=""+imgalt+"">"");
		break;
		case ""char"":
		if (objvalue=="" ""){
		objvalue=prompt(""请输入自定义的特殊字符: "",""http://"");
		if(!objvalue) return;
		url=objvalue;
        
		}
		else
		url=objvalue;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(url);
		break;
        case ""emot"":
		if (objvalue=="" ""){
		objvalue=prompt(""请输入自定义的表情图片地址(*.GIF,*.JPG,*.JPEG): "",""http://"");
		if(!objvalue) return;
		url=objvalue;
        
		}
		else
		url=""{SysFolder}""+objvalue;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<IMG SRC=""+url+"">"");
		break;
		case ""inphototable"":
		note=prompt(""请输入新闻图片说明文字: "",""新闻图片说明"");
		if(!note) return;
		notecolor=prompt(""请输入新闻图片说明文字背景色: "",""#eaeaea"");
		if(!notecolor) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<table border=0 cellpadding=0 cellspacing=0><tr><td><img src=""+ objvalue +""></td></tr><tr><td align=center bgcolor=""+notecolor+"">""+note+""</td></tr></table>"");
		break;
		case ""bgcolor"":
		var oSel=GetSelection();
		var el = null;
		if (oSel.parentElement != null) {
		el =  GetElement(oSel.parentElement(),""TD"");
		if (!el) el =  GetElement(oSel.parentElement(),""TH"");
		if (!el) el =  GetElement(oSel.parentElement(),""TR"");
		if (!el) el =  GetElement(oSel.parentElement(),""TABLE"");
		}
		else
		el = GetElement(oSel.item(0),""TABLE"");
		if (el)
		el.bgColor = objvalue;
		else
		idEdit.document.execCommand('backcolor','',objvalue);
		break;
		case ""getpage"":
		htmlurl=prompt(""请输入需要获取页面的URL: "",""http://"");
		if(!htmlurl) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(getDatal(htmlurl));
		break;
		case ""code"":
		sel = idEdit.document.selection.createRange();
		RangeType = idEdit.document.selection.type;
		if (RangeType == ""Text""){
		sel.pasteHTML('<table width=95% border=""0"" align=""Center"" cellpadding=""6"" cellspacing=""0"" style=""border: 1px Dotted #6595d6; TABLE-LAYOUT: fixed""><tr><td bgcolor=#e8f4ff style=""WORD-WRAP: break-word""><font style=""color: #990000;font-weight:bold"">以下是代码片段：</font><br>'+sel.text+'</td></tr></table>');
		}
		break;
		case ""quote"":
		sel = idEdit.document.selection.createRange();
		RangeType = idEdit.document.selection.type;
		if (RangeType == ""Text""){
		sel.pasteHTML('<table width=95% border=""0"" align=""Center"" cellpadding=""6"" cellspacing=""0"" style=""border: 1px Dotted #6595d6; TABLE-LAYOUT: fixed""><tr><td bgcolor=#e8f4ff style=""WORD-WRAP: break-word""><font style=""color: #990000;font-weight:bold"">以下是引用片段：</font><br>'+sel.text+'</td></tr></table>');
		}
		break;
		case ""rar"":
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<a href=""+objvalue+"" target=_blank><IMG SRC={SysFolder}img/rar.gif border=0>请点击此处下载</a>"");
		break;
		case ""zip"":
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<a href=""+objvalue+"" target=_blank><IMG SRC={SysFolder}img/zip.gif border=0>请点击此处下载</a>"");
		break;
		case ""msn"":
		msnnumber=prompt(""请输入你的MSN号码: "",""xxx@xxx.com"");
		if(!msnnumber) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<img alt='MSN号码:""+msnnumber+""在线状态检测图标' src='http://itwarlocks.com:81/msn/""+msnnumber+""' border=0>"");
		break;
		case ""icq"":
		icqnumber=prompt(""请输入你的ICQ号码: "","""");
		if(!icqnumber) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<img alt='ICQ号码:""+icqnumber+""在线状态检测图标' src='http://itwarlocks.com:81/icq/""+icqnumber+""' border=0>"");
		break;
		case ""qq"":
		qqnumber=prompt(""请输入你的QQ号码: "","""");
		if(!qqnumber) return;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<img alt='QQ号码:""+qqnumber+""在线状态检测图标' src=http://www.newyouth.org/serve/qq/qq.asp?oicq=""+qqnumber+""&style=11&mode=bbs>"");
		break;
		case ""paper"":
		if (objvalue==""custom""){
		url=prompt(""请输入其它信纸的WEB地址: "",""http://"");
		if(!url) return;
		}else if(objvalue==""empty""){
		clearEdit();return;}
		else
		url=""{SysFolder}paper/""+objvalue;
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(""<table width=100% height=100% border=0 cellpadding=0 cellspacing=0 background=""+url+""><tr><td valign=top>&nbsp;</td></tr></table>"");
		break;
		case ""symbol"":
		sel = idEdit.document.selection.createRange();
		if (objvalue=="""")
		{
		objvalue=prompt(""请输入特殊字符的扩展代码: "",""&#8217;"");
		if(!objvalue) return;
		}
		sel.pasteHTML(objvalue);
		break;
		case ""calculator"":
		sel = idEdit.document.selection.createRange();
		sel.pasteHTML(objvalue);
		break;
		default:
		alert(""错误参数调用！"");
		break;
		}
		sel=null;
		}
		function checkType(url){
		if (!Error()) return;
		var afilename,bfilename,filetype;
		if (url==null){
		url=prompt(""请输入需要自动播放的媒体文件地址(自动识别文件类型): "",""http://"");
		if(!url) return;
		}
		afilename=url.split(""/"");
		bfilename=afilename[afilename.length-1];
		filetype=bfilename.split(""."");
		switch(filetype[filetype.length-1].toLowerCase()){
		case ""swf"":
		inserObject('swf',url);
		break;
		case ""mov"":
		inserObject('qt',url);
		break;
		case ""asf"":
		inserObject('mp',url);
		break;
		case ""asx"":
		inserObject('mp',url);
		break;
		case ""wmv"":
		inserObject('mp',url);
		break;
		case ""wma"":
		inserObject('mp',url);
		break;
		case ""wmf"":
		inserObject('mp',url);
		break;
		case ""avi"":
		inserObject('video',url);
		break;
		case ""mpeg"":
		inserObject('video',url);
		break;
		case ""mpg"":
		inserObject('video',url);
		break;
		case ""rm"":
		inserObject('rm',url);
		break;
		case ""rmvb"":
		inserObject('rm',url);
		break;
		case ""mp3"":
		inserObject('music',url);
		break;
		case ""ra"":
		inserObject('music',url);
		break;
		case ""wav"":
		inserObject('music',url);
		break;
		case ""mid"":
		inserObject('music',url);
		break;
		case ""midi"":
		inserObject('music',url);
		break;
		case ""rar"":
		inserObject('rar',url);
		break;
		case ""zip"":
		inserObject('zip',url);
		break;
		case ""jpg"":
		if(confirm(""插入的图片是否需带说明的新闻图片？"")){
		inserObject('inphototable',url);
		}
		else
		inserObject('img',url);
		break;
		case ""jpeg"":
		if(confirm(""插入的图片是否需带说明的新闻图片？"")){
		inserObject('inphototable',url);
		}
		else
		inserObject('img',url);
		break;
		case ""gif"":
		if(confirm(""插入的图片是否需带说明的新闻图片？"")){
		inserObject('inphototable',url);
		}
		else
		inserObject('img',url);
		break;
		case ""png"":
		if(confirm(""插入的图片是否需带说明的新闻图片？"")){
		inserObject('inphototable',url);
		}
		else
		inserObject('img',url);
		break;
		default:
		alert(""输入的地址格式或文件类型暂不支持自动播放！"");
		break;
		}
		}
		function GetSelection()
		{
		var oSel=this.selection;
		if(!oSel){
		oSel=idEdit.document.selection.createRange();
		oSel.type=idEdit.document.selection.type;
		}
		return oSel;
		}
		function GetElement(oEl,sTag)
		{
		while(oEl!=null &&oEl.tagName!=sTag)
		oEl=oEl.parentElement;
		return oEl;
		}
		function setMode(NewMode,Status) {
		if (NewMode!=EditMode)
		{
		if (NewMode==""EDIT"")
		{
		idEdit.document.body.disabled=false;
		if (idEdit.document.designMode==""On"") {
		idEdit.document.body.innerHTML=idEdit.document.body.innerText;
		}
		else {
		var temp=idEdit.document.body.innerHTML;
		idEdit.document.designMode=""On"";
		idEdit.document.open();
		idEdit.document.write(sHeader);
		idEdit.document.body.innerHTML=temp;
		idEdit.document.close();
		temp=null;
		}
		}
		else
		if (NewMode==""SOURCE"")
		{
		if (idEdit.document.designMode==""On"") {
		idEdit.document.body.innerText=idEdit.document.body.innerHTML;
		}
		else {
		var temp=idEdit.document.body.innerHTML;
		idEdit.document.designMode=""On"";
		idEdit.document.open();
		idEdit.document.write(sHeader);
		idEdit.document.body.innerText=temp;
		idEdit.document.close();
		temp=null;
		}
		}
		else
		if (NewMode==""VIEW"")
		{
		idEdit.document.designMode=""off"";
		idEdit.document.open();
		idEdit.document.write(sHeader+(document.getElementById('{TextBox}')).value);
		idEdit.document.close();
		}
		bMode=Status;
		EditMode=NewMode;
		for (var i=0;i<htmlOnly.children.length;i++)
		htmlOnly.children[i].disabled=(!bMode);
		}
		idEdit.focus();
		}
		function rCode(s,a,b){
		var r = new RegExp(a,""gi"");
		return s.replace(r,b);
		}
		function changedStatus(flag){
		var i;
		for(i=1;i<4;i++){
		document.all[""status"" + i].style.display = ""none"";
		}
		document.all[""status"" + flag].style.display = ""block"";
		}
		function getDatal(url){ 
		var xmlhttp = new ActiveXObject(""Microsoft.XMLHTTP"");
		xmlhttp.open(""GET"",url,false,"""","""");
		xmlhttp.send("""");
		return bytes2BSTR(xmlhttp.responsebody);
		} 
		</SCRIPT>
		<SCRIPT language=""VBScript"">
		Function bytes2BSTR(vIn)
		strReturn = """"
		For i = 1 To LenB(vIn)
		ThisCharCode = AscB(MidB(vIn,i,1))
		If ThisCharCode < &H80 Then
		strReturn = strReturn & Chr(ThisCharCode)
		Else
		NextCharCode = AscB(MidB(vIn,i+1,1))
		strReturn = strReturn & Chr(CLng(ThisCharCode) * &H100 + CInt(NextCharCode))
		i = i + 1
		End If
		Next
		bytes2BSTR = strReturn
		End Function
		</script>
		</TABLE></TD>
		</TR>
		<TR>
		{Shadow}{StatusBar}</TR>
		</Table>
        ";
        #endregion

        /// <summary>
        /// Empty means the default folder; the SysFolder getter fills it in on first read.
        /// </summary>
        public string str_OutputSysFolder = String.Empty;

        /// <summary>
        /// Unit.Empty and Color.Empty mean "not set". The Height, Width, BackColor and
        /// EditBorderColor getters replace them with their defaults on first read.
        /// </summary>
        public Unit unit_Ctl_Height = Unit.Empty;
        public Unit unit_Ctl_Width = Unit.Empty;
        public Color cl_BackColor = System.Drawing.Color.Empty;
        public Color cl_EditBorderColor = System.Drawing.Color.Empty;

        /// <summary>
        /// Starts at 关闭阴影, so the frame border is off unless changed.
        /// </summary>
        public type_FrameShadow enum_FrameShadow = type_FrameShadow.关闭阴影;
        public bool bool_Shadow = true;
        public bool bool_StatusBar = true;

        #region 控件属性
        /// <summary>
        /// 用于数据绑定的Text属性，用相对于控件的从".".分隔的优化的符号绑定到容器的属性。
        /// 这些可读/写属性决定获得编辑器中的Text。可以观看上文中默认值：""。
        /// </summary>
        [Bindable(true), Category("外观"), Description("获得内容"), RefreshProperties(RefreshProperties.Repaint)]
        public string Text
        {
            get
            {
                // EnsureChildControls makes Controls[0] the hidden TextBox. CreateChildControls fills
                // it from the ViewState copy, and posted content, an empty value included, then
                // replaces that.
                EnsureChildControls();
                return ((TextBox)Controls[0]).Text;

            }
            set
            {
                // The value waits in ViewState and reaches the TextBox only when
                // CreateChildControls runs again. The reset below forces that on the next
                // EnsureChildControls, for example from Render.
                ViewState["text"] = value;
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 可读/写属性更改或编辑器系统使用文件夹，例如图标，HTML文件，CSS风格表，可以查看上文中默认值：../RichTextBox/sys/。
        /// 这部分是一个相对路径，允许更改为相区别的路径，这样的路径如：./excellent/sys/。其中./ 是当前页面路径。
        /// 备注: [1]这个相对路径不包括斜杠，例如: ../RichTextBox/sys/ 或 ./excellent/sys/ 而这一语法可用 ../RichTextBox/sys 代替。
        /// [2]编辑器的 SysFolder 属性中使用相对与其它路径和绝对路径时需要特殊注意，这点非常重要。
        /// [3]若希面板上调整影响，在Visual Studio中运行之中停止编辑器期间然后重新启动编辑器。
        /// </summary>
        [Category("外观"), Bindable(true), RefreshProperties(RefreshProperties.Repaint), Description("设置控件系统文件夹路径。请使用相对路径，路径最后需带斜杠。")]
        public string SysFolder
        {
            get
            {
                // Only "" triggers the default, and the default is stored so later reads skip the
                // check. A null folder stays null, and string.Replace with null then removes every
                // {SysFolder} placeholder.
                if (str_OutputSysFolder == "")
                    str_OutputSysFolder = "../RichTextBox/sys/";
                return str_OutputSysFolder;
            }
            set
            {
                str_OutputSysFolder = value;
                // The folder is written into the markup as text, so changing it requires the
                // markup to be rebuilt.
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 可读/写属性整个控件的阴影，默认值：关闭阴影。
        /// </summary>
        [Category("控件编辑栏"), Bindable(true), RefreshProperties(RefreshProperties.Repaint), Description("控件编辑栏框架阴影")]
        public type_FrameShadow FrameShadow
        {
            get
            {
                return enum_FrameShadow;
            }
            set
            {
                enum_FrameShadow = value;
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 获取或设置控件编辑栏背景色，默认值：#FFFFFF。
        /// </summary>
        [Category("控件编辑栏"), Bindable(true), RefreshProperties(RefreshProperties.Repaint), Description("控件编辑栏背景")]
        public override System.Drawing.Color BackColor
        {
            // This override keeps the value in its own field, so the control's own style gets no
            // background from it. The value only reaches the {BackColor} placeholder, which is the
            // frame body's bgcolor.
            get
            {
                // The stored color is no longer IsEmpty, so this default is applied once.
                // Assigning Color.Empty brings the default back on the next read. The value is not
                // parsed as hex, which is why GetRGB returns its name.
                if (cl_BackColor.IsEmpty)
                    cl_BackColor = System.Drawing.Color.FromName("#FFFFFF");
                return cl_BackColor;
            }

            set
            {
                cl_BackColor = value;
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 获取或设置编辑器边框色，默认值：#CDCDD3
        /// </summary>
        [Category("控件编辑栏"), Bindable(true), RefreshProperties(RefreshProperties.Repaint), Description("控件编辑栏边框色")]
        public Color EditBorderColor
        {
            get
            {
                // Same pattern as BackColor: the name "#CDCDD3" is stored as given and returned by
                // GetRGB unchanged.
                if (cl_EditBorderColor.IsEmpty)
                    cl_EditBorderColor = System.Drawing.Color.FromName("#CDCDD3");
                return cl_EditBorderColor;
            }

            set
            {
                cl_EditBorderColor = value;
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 获取或设置全控件高度，默认值：280。
        /// </summary>
        [Description("控件高度"), Bindable(true), Category("布局")]
        public override Unit Height
        {
            get
            {
                // 280 converts implicitly to a pixel Unit. Assigning Unit.Empty restores this
                // default on the next read.
                if (unit_Ctl_Height.IsEmpty)
                    unit_Ctl_Height = 280;
                return unit_Ctl_Height;
            }
            set
            {
                unit_Ctl_Height = value;
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 获取或设置全控件标准宽度，默认值：560。
        /// </summary>
        [Category("布局"), Bindable(true), Description("控件宽度")]
        public override Unit Width
        {
            get
            {
                // The 560-pixel default is applied the same way as the height default.
                if (unit_Ctl_Width.IsEmpty)
                    unit_Ctl_Width = 560;
                return unit_Ctl_Width;
            }
            set
            {
                unit_Ctl_Width = value;
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 可读/写属性决定编辑器状态栏阴影出观或隐藏，默认值：true。
        /// </summary>
        [Category("控件状态栏"), Description("是否显示状态栏的阴影。true=显示，false=隐藏")]
        public bool Shadow
        {
            get { return bool_Shadow; }
            set
            {
                bool_Shadow = value;
                this.ChildControlsCreated = false;
            }
        }
        /// <summary>
        /// 可读/写属性决定编辑器状态位置出观或隐藏，默认值：true。
        /// 备注：状态栏的隐藏，就不能在随时转换编辑器状态了，请头思考应用环境，再设置编辑器状态栏的隐藏。
        /// </summary>
        [Category("控件状态栏"), Description("是否显示编辑状态变换栏。true=显示，false=隐藏")]
        public bool StatusBar
        {
            get { return bool_StatusBar; }
            set
            {
                bool_StatusBar = value;
                this.ChildControlsCreated = false;
            }
        }
        #endregion
        public RichTextBox()
        {
        }
        protected override void CreateChildControls()
        {

            // Every setter resets ChildControlsCreated, so this method can run more than once.
            // Clearing first makes index 0 the new TextBox and keeps a second copy of the markup
            // from being added.
            this.Controls.Clear();
            TextBox t_Ctl = new TextBox();
            // The {TextBox} id built at the end of this method uses this ID, and the posted value
            // is matched back to this control by its UniqueID.
            t_Ctl.ID = "RichTextBox";
            t_Ctl.Width = 0;
            t_Ctl.Height = 0;
            // Hidden field that carries the editor content on postback. Only the script writes to
            // it.
            t_Ctl.Attributes.Add("style", "display:none");
            this.Controls.Add(t_Ctl);
            string HtmlOutput = str_HtmlOutput;
            // The value last assigned through Text, kept in ViewState, fills the fresh TextBox.
            if (ViewState["text"] != null)
                t_Ctl.Text = ViewState["text"].ToString();
            // SysFolder is joined to relative names with no separator, so it must end in '/'. For
            // example, "../RichTextBox/sys/" gives "../RichTextBox/sys/img/bold.gif". The status
            // bar and shadow fragments are inserted later and carry their own {SysFolder}, which
            // is why they are replaced separately below.
            HtmlOutput = HtmlOutput.Replace("{SysFolder}", this.SysFolder);
            // Like BackColor, the Height and Width overrides keep their values in fields, so the
            // values go only into the outer table's attributes here, not into the control's own
            // style.
            HtmlOutput = HtmlOutput.Replace("{Height}", this.Height.ToString());
            HtmlOutput = HtmlOutput.Replace("{Width}", this.Width.ToString());
            // Only 关闭阴影 maps to "0"; every other member of type_FrameShadow maps to "1" in the
            // iframe's frameBorder.
            if (this.FrameShadow == type_FrameShadow.关闭阴影)
                HtmlOutput = HtmlOutput.Replace("{FrameShadow}", "0");
            else
                HtmlOutput = HtmlOutput.Replace("{FrameShadow}", "1");
            // These locals hide the StatusBar and Shadow properties inside this method, so the
            // properties are read as this.StatusBar and this.Shadow below. Without 'this.' the
            // comparison with true would be between a string and a bool.
            string StatusBar, ShadowBar;
            #region 编辑器状态栏html码
            // There are three cells, one per mode: status1 for source, status2 for edit and
            // status3 for preview. Only status2 starts visible, which matches EditMode "EDIT" in
            // the script. changedStatus hides status1 to status3 by id and shows the one it is
            // given, so each area's changedStatus number must match the mode its setMode call
            // enters. Area coordinates are pixel polygons inside the 135x15 images.
            StatusBar = @"
            <TD align=""right"" valign=""top""><TABLE border=""0"" cellPadding=""0"" cellSpacing=""0"">
			<TR>
			<TD align=""right"" valign=""top"" id=""status1"" style=""display:none""><map name=""switch1"">
			<area shape=""polygon"" coords=""50, 1, 46, 7, 50, 14, 90, 14, 95, 2"" alt=""编辑状态"" onclick=""changedStatus(2);setMode('EDIT',true)"">
			<area shape=""polygon"" coords=""128, 13, 134, 0, 96, 0, 93, 10, 96, 14"" alt=""预览状态"" onclick=""changedStatus(3);setMode('VIEW',false)"">
			</map> <img SRC=""{SysFolder}img/source.gif"" style=""cursor:hand"" height=""15"" width=""135"" usemap=""#switch1"" border=""0"">
			<td id=""status2"" align=""right"" valign=""top""><map name=""switch2"">
			<area shape=""polygon"" coords=""5, 3, 12, 14, 43, 14, 49, 6, 43, 0"" alt=""代码状态"" onclick=""changedStatus(1);setMode('SOURCE',false)"">
			<area shape=""polygon"" coords=""97, 0, 94, 7, 98, 14, 127, 14, 134, 0"" alt=""预览状态"" onclick=""changedStatus(3);setMode('VIEW',false)"">
			</map> <img SRC=""{SysFolder}img/edit.gif"" style=""cursor:hand"" height=""15"" width=""135"" usemap=""#switch2"" border=""0"">
			<td id=""status3"" align=""right"" valign=""top"" style=""display:none""><map name=""switch3"">
			<area shape=""polygon"" coords=""3, 2, 10, 14, 41, 14, 50, 0"" alt=""代码状态"" onclick=""changedStatus(1);setMode('SOURCE',false)"">
			<area shape=""polygon"" coords=""87, 14, 91, 5, 87, 0, 50, 0, 46, 9, 49, 14"" alt=""编辑状态"" onclick=""changedStatus(2);setMode('EDIT',true)"">
			</map> <img SRC=""{SysFolder}img/preview.gif"" style=""cursor:hand"" height=""15"" width=""135"" usemap=""#switch3"" border=""0"">
			</TR>
			</Table></td>
            ";
            #endregion
            // This fragment goes into the template after the template's own SysFolder pass has
            // run, so its placeholder has to be filled here first.
            StatusBar = StatusBar.Replace("{SysFolder}", this.SysFolder);
            #region 编辑器阴影html码
            ShadowBar = @"
            <TD width=""100%"" height=""15"" valign=""top""><img src=""{SysFolder}img/bian.gif"" width=""100%"" height=""13""></td>";
            #endregion
            // Same as for the status bar: filled before insertion, because the template's
            // SysFolder pass is already done.
            ShadowBar = ShadowBar.Replace("{SysFolder}", this.SysFolder);

            // The areas in this bar are the only places in the markup that call setMode. With the
            // bar removed, the editor stays in edit mode.
            if (this.StatusBar == true)
                HtmlOutput = HtmlOutput.Replace("{StatusBar}", StatusBar);
            else
                HtmlOutput = HtmlOutput.Replace("{StatusBar}", "");
            // The shadow cell and the status bar share the last row of the outer table, and either
            // can be left empty.
            if (this.Shadow == true)
                HtmlOutput = HtmlOutput.Replace("{Shadow}", ShadowBar);
            else
                HtmlOutput = HtmlOutput.Replace("{Shadow}", "");
            // Color placeholders take "#RRGGBB" text. When unset, the getters supply #FFFFFF for
            // the frame background and #CDCDD3 for the border cell.
            HtmlOutput = HtmlOutput.Replace("{BackColor}", this.GetRGB(this.BackColor));
            HtmlOutput = HtmlOutput.Replace("{EditBorderColor}", this.GetRGB(this.EditBorderColor));
            // {TextBox} becomes the element id that the script passes to getElementById: the
            // TextBox's ClientID, e.g. "Editor1_RichTextBox".
            // The literal is added after the TextBox for two reasons. The TextBox stays at index
            // 0, which the Text property depends on. The hidden input is also rendered before the
            // inline script that reads it when the page loads.
            LiteralControl c = new LiteralControl(HtmlOutput.Replace("{TextBox}", t_Ctl.ClientID));
            this.Controls.Add(c);
        }
        protected override void Render(HtmlTextWriter output)
        {
            // Builds the TextBox and markup if nothing has done so yet, or rebuilds them after a
            // setter reset ChildControlsCreated, so the output reflects the last property values.
            EnsureChildControls();
            base.Render(output);
        }
        /// <summary>
        /// Returns the text after the last strSymbol, e.g. "a:b:c" with ":" gives "c". For a
        /// one-character symbol that does not occur, LastIndexOf returns -1 and the whole string
        /// comes back.
        /// </summary>
        public string GetLastStr(string strOriginal, string strSymbol)
        {
            strOriginal = strOriginal.Substring(strOriginal.LastIndexOf(strSymbol) + strSymbol.Length);
            return strOriginal;
        }
        /// <summary>
        /// Returns the text before the first strSymbol, e.g. "Editor1:RichTextBox" with ":" gives
        /// "Editor1". If the symbol does not occur, the string is returned unchanged.
        /// </summary>
        public string GetFirstStr(string strOriginal, string strSymbol)
        {
            int i = strOriginal.IndexOf(strSymbol);
            if (i != -1)
                strOriginal = strOriginal.Substring(0, i);
            return strOriginal;
        }
        /// <summary>
        /// Returns "#RRGGBB" text for the bgcolor and bordercolor attributes. Color.FromName with a
        /// "#..." string, as the BackColor and EditBorderColor defaults use, does not parse the
        /// hex. The resulting color holds only that name, and its R, G and B are zero, so its name
        /// is returned as it stands. Any other color is built from its components, e.g. Color.Red
        /// gives "#FF0000". Alpha is dropped.
        /// </summary>
        public string GetRGB(Color cl)
        {
            if (cl.ToString().IndexOf("#") != -1)
                return cl.Name;
            else
                return "#" + cl.R.ToString("X2") + cl.G.ToString("X2") + cl.B.ToString("X2");
        }
    }
}
