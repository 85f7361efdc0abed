/*
 * Renders a pager for postback-driven data paging and turns the user's clicks or typed page
 * numbers into a PageChanged event. Settings and the record count live in ViewState. From them,
 * RenderContents computes the page count and the group of numeric buttons to show, then writes
 * links whose postback argument is a target page number. Clicking a link calls RaisePostBackEvent
 * with that number. The optional text box plus submit button instead goes through LoadPostData,
 * which validates and stores the typed number and asks the page to call RaisePostBackEvent with no
 * argument.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WelroVex {
  /// <summary>
  /// 用于PageChanged事件的事件处理程序委托。
  /// </summary>
  public delegate void PageChangedEventHandler(object sender, PageChangedEventArgs e);

  /// <summary>
  /// PageChanged事件的事件数据。
  /// </summary>
  public sealed class PageChangedEventArgs : EventArgs {
    /// <summary>
    /// Holds the requested page exactly as parsed in RaisePostBackEvent; no range check happens
    /// here, and the pager never stores it into CurrentPageIndex itself, so a handler has to do
    /// that.
    /// </summary>
    private readonly int  _newpageindex;

    public PageChangedEventArgs(int newPageIndex) {
      this._newpageindex = newPageIndex;
    }

    /// <summary>
    /// 获取当前页的新的页索引。
    /// </summary>
    public int NewPageIndex {
      get {
        return this._newpageindex;
      }
    }
  } // end PageChangedEventArgs

  /// <summary>
  /// 一个服务器控件，它提供高级数据分页功能。
  /// </summary>
  [DefaultProperty("PageSize")]
  [Description("专用于ASP.Net Web应用程序的分页控件")]
  [Designer(typeof(WelroVex.PagerDesigner))]
  [ToolboxData("<{0}:AspNetPager runat=server></{0}:AspNetPager>")]
  [DefaultEvent("PageChanged")]
  [ParseChildren(false)]
  [PersistChildren(false)]
  public class AspNetPager : Panel, INamingContainer, IPostBackEventHandler, IPostBackDataHandler {
    /// <summary>
    /// 指示是否显示页索引文本框及提交按钮。
    /// </summary>
    private bool ShowInput;

    /// <summary>
    /// 用户选择某页时触发。
    /// </summary>
    public event PageChangedEventHandler PageChanged;

    #region "Properties ..."

    /// <summary>
    /// 获取或设置用于“向前翻”按钮上的文本。
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue("...")]
    [Description("向前翻按钮上显示的文本")]
    public string ForwardText {
      // Each appearance property follows the same pattern: a ViewState entry keyed by a leading
      // underscore, with a null entry falling back to the same literal as its DefaultValue
      // attribute. Texts are later passed to writer.Write unencoded, so they may carry markup, as
      // the default values do.
      get {
        object o=this.ViewState["_ForwardText"];
        return (o==null)?"...":(string)o;
      }
      set {
        this.ViewState["_ForwardText"]=value;
      }
    } // end ForwardText
     
    /// <summary>
    /// 获取或设置用于“向后翻”按钮上的文本。
    /// </summary>
    [Browsable(true)]
    [DefaultValue("...")]
    [Category("Appearance")]
    [Description("向后翻按钮上显示的文本")]
    public string BackText {
      get {
        object o=this.ViewState["_BackText"];
        return (o==null)?"...":(string)o;
      }
      set {
        this.ViewState["_BackText"]=value;
      }
    } // end BackText
     
    /// <summary>
    ///  获取或设置用于“首页”按钮的文本。 
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue("<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">9</font>")]
    [Description("第一页按钮上显示的文本")]
    public string FirstPageText {
      get {
        object o=this.ViewState["_FirstPageText"];
        return (o==null)?"<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">9</font>":(string)o;
      }
      set {
        this.ViewState["_FirstPageText"]=value;
      }
    }  // end FirstPageText
     
    /// <summary>
    /// 获取或设置用于“上一页”按钮的文本。
    /// </summary>
    [Browsable(true)]
    [DefaultValue("<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">3</font>")]
    [Category("Appearance")]
    [Description("上一页按钮上显示的文本")]
    public string PrevPageText {
      get {
        object o=this.ViewState["_PrevPageText"];
        return (o==null)?"<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">3</font>":(string)o;
      }
      set {
        this.ViewState["_PrevPageText"]=value;
      }
    } // end PrevPageText
     
    /// <summary>
    /// 获取或设置用于“下一页”按钮的文本。
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue("<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">4</font>")]
    [Description("下一页按钮上显示的文本")]
    public string NextPageText {
      get {
        object o=this.ViewState["_NextPageText"];
        return (o==null)?"<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">4</font>":(string)o;
      }
      set {
        this.ViewState["_NextPageText"]=value;
      }
    } // end NextPageText
     
    /// <summary>
    /// 获取或设置用于“末页”按钮的文本。
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue("<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">:</font>")]
    [Description("最后一页按钮上显示的文本")]
    public string LastPageText {
      get {
        object o=this.ViewState["_LastPageText"];
        return (o==null)?"<font face=\"webdings\" style=\"font-size:11pt;color:#666666\">:</font>":(string)o;
      }
      set {
        this.ViewState["_LastPageText"]=value;
      }
    } // end LastPageText
     
    /// <summary>
    /// 获取或设置一个值，该值指示是否在页导航元素中显示上翻页和下翻页按钮。
    /// </summary>
    [Browsable(true)]
    [DefaultValue(false)]
    [Category("Appearance")]
    [Description("是否在页导航元素中显示上翻页和下翻页按钮")]
    public bool ShowForwardBack {
      // A missing entry reads as false, so these buttons stay hidden until set. ShowFirstLast,
      // ShowPrevNext and ShowPageIndex use the opposite test and read as true when unset.
      get {
        object o=this.ViewState["_ShowForwardBack"];
        return (o!=null && (bool)o);
      }
      set {
        this.ViewState["_ShowForwardBack"]=value;
      }
    } // end ShowForwardBack
     
    /// <summary>
    /// 获取或设置一个值，该值指示是否在页导航元素中显示第一页和最后一页按钮。
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(true)]
    [Description("是否在页导航元素中显示第一页和最后一页按钮")]
    public bool ShowFirstLast {
      get {
        object o=this.ViewState["_ShowFirstLast"];
        return (o==null || (bool)o);
      }
      set {
        this.ViewState["_ShowFirstLast"]=value;
      }
    } // end ShowFirstLast
     
    /// <summary>
    /// 获取或设置一个值，该值指示是否在页导航元素中显示上一页和下一页按钮。
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(true)]
    [Description("是否在页导航元素中显示上一页和下一页按钮")]
    public bool ShowPrevNext {
      get {
        object o=this.ViewState["_ShowPrevNext"];
        return (o==null || (bool)o);
      }
      set {
        this.ViewState["_ShowPrevNext"]=value;
      }
    } // end ShowPrevNext
     
    /// <summary>
    /// 获取或设置一个值，该值指示是否在页导航元素中显示数值按钮。
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(true)]
    [Description("是否在页导航元素中显示数值按钮")]
    public bool ShowPageIndex {
      get {
        object o=this.ViewState["_ShowPageIndex"];
        return (o==null || (bool)o);
      }
      set {
        this.ViewState["_ShowPageIndex"]=value;
      }
    } // end ShowPageIndex

    /// <summary>
    /// 获取或设置要显示的页索引数值按钮的数目。
    /// </summary>
    [Browsable(true)]
    [Category("分页")]
    [DefaultValue(10)]
    [Description("要显示的页索引数值按钮的数目")]
    public int NumericButtonCount {
      // Parsing ToString() rather than casting accepts any stored value whose text is an integer.
      // This number is both the group size and the count of numeric buttons, so it drives every
      // group calculation in InputPage.
      get {
        object o=this.ViewState["_NumericButtonCount"];
        return (o==null)?10:int.Parse(o.ToString());
      }
      set {
        this.ViewState["_NumericButtonCount"]=value;
      }
    } // end NumericButtonCount

    /// <summary>
    /// 获取或设置显示的页索引数值按钮的样式。。
    /// </summary>
    [Browsable(true)]
    [Category("分页")]
    [DefaultValue("font-name:宋体;font-size:11pt;color:#666666")]
    [Description("要显示的页索引数值按钮的数目")]
    public string PageStyle {
      get {
        object o=this.ViewState["_PageStyle"];
        return (o==null)?"font-name:宋体;font-size:11pt;color:#666666":(string)o;
      }
      set {
        this.ViewState["_PageStyle"]=value;
      }
    } // end PageStyle

    /// <summary>
    /// 指定是否显示页索引文本框。
    /// </summary>
    [Browsable(true)]
    [Category("文本框及提交按钮")]
    [DefaultValue(false)]
    [Description("指定页索引文本框的显示方式")]
    public bool ShowInputBox {
      get {
        object o=this.ViewState["_ShowInputBox"];
        return (o!=null && (bool)o);
      }
      set {
        this.ViewState["_ShowInputBox"]=value;
      }
    } // end ShowInputBox

    /// <summary>
    /// 获取或设置style样式。。
    /// </summary>
    [Browsable(true)]
    [Category("文本框及提交按钮")]
    [DefaultValue("border:1px #0000FF solid;text-align:center")]
    [Description("获取或设置style样式。")]
    public string InputBoxStyle {
      get {
        object o=this.ViewState["_InputBoxStyle"];
        return (o==null)?"border:1px #0000FF solid;text-align:center":(string)o;
      }
      set {
        this.ViewState["_InputBoxStyle"]=value;
      }
    } // end InputBoxStyle

    /// <summary>
    /// 获取或设置提交按钮文字。。
    /// </summary>
    [Browsable(true)]
    [Category("文本框及提交按钮")]
    [DefaultValue("GO")]
    [Description("提交按钮文字。")]
    public string SubmitButtonText {
      get {
        object o=this.ViewState["_SubmitButtonText"];
        return (o==null)?"GO":(string)o;
      }
      set {
        this.ViewState["_SubmitButtonText"]=value;
      }
    } // end SubmitButtonText

    /// <summary>
    /// 获取或设置提交按钮上的Style属性值。
    /// </summary>
    [Browsable(true)]
    [Category("文本框及提交按钮")]
    [DefaultValue("border:1px solid #000066;height:20px;width:30px")]
    [Description("提交按钮style样式。")]
    public string SubmitButtonStyle {
      get {
        object o=this.ViewState["_SubmitButtonStyle"];
        return (o==null)?"border:1px solid #000066;height:20px;width:30px":(string)o;
      }
      set {
        this.ViewState["_SubmitButtonStyle"]=value;
      }
    } // end SubmitButtonStyle
     
    /// <summary>
    /// 获取或设置自定义显示信息。。
    /// </summary>
    [Browsable(true)]
    [Category("自定义信息区")]
    [DefaultValue(false)]
    [Description("提交按钮文字。")]
    public string CustomInfoText {
      // Written unencoded inside the info cell, so it can contain HTML; an empty value still
      // renders the surrounding font tag when a style is set.
      get {
        object o=this.ViewState["_CustomInfoText"];
        return (o==null)?"":(string)o;
      }
      set {
        this.ViewState["_CustomInfoText"]=value;
      }
    } // end CustomInfoText

    /// <summary>
    /// 获取或设置是否在页导航元素中显示自定义信息。
    /// </summary>
    [Browsable(true)]
    [Category("自定义信息区")]
    [Description("自定义信息区位置。")]
    public bool ShowCustomInfo {
      get {
        object o=this.ViewState["_ShowCustomInfo"];
        return (o!=null && (bool)o);
      }
      set {
        this.ViewState["_ShowCustomInfo"]=value;
      }
    } // end ShowCustomInfo

    /// <summary>
    /// 获取或设置自定义信息放在左侧还是右侧。。
    /// </summary>
    [Browsable(true)]
    [Category("自定义信息区")]
    [Description("自定义信息区位置。")]
    public Align CustomInfoAlign {
      // Unset means Right. RenderContents tests only for Left, so any other value gets the
      // right-hand layout.
      get {
        object o=this.ViewState["_CustomInfoAlign"];
        return (o==null)?Align.Right:(Align)o;
      }
      set {
        this.ViewState["_CustomInfoAlign"]=value;
      }
    } // end CustomInfoAlign

    /// <summary>
    /// 获取或设置自定义信息所占宽度。。
    /// </summary>
    [Browsable(true)]
    [Category("自定义信息区")]
    [DefaultValue(60)]
    [Description("自定义信息区占整个控件大小。")]
    public int CustomInfoSelectionWidth {
      // Used as a percentage for the width of the custom-info table cell, e.g. 60 renders
      // width='60%'.
      get {
        object o=this.ViewState["_CustomInfoSelectionWidth"];
        return (o==null)?60:(int)o;
      }
      set {
        this.ViewState["_CustomInfoSelectionWidth"]=value;
      }
    } // end CustomInfoSelectionWidth

    /// <summary>
    /// 获取或设置自定义信息样式。
    /// </summary>
    [Browsable(true)]
    [Category("自定义信息区")]
    [DefaultValue("font-name:宋体;font-size:11pt;color:#666666")]
    [Description("自定义信息区占整个控件大小。")]
    public string CustomInfoStyle {
      get {
        object o=this.ViewState["_CustomInfoStyle"];
        return (o==null)?"font-name:宋体;font-size:11pt;color:#666666":(string)o;
      }
      set {
        this.ViewState["_CustomInfoStyle"]=value;
      }
    } // end CustomInfoStyle

    /// <summary>
    /// 获取或设置选中页数的样式。。
    /// </summary>
    [Browsable(true)]
    [Category("分页")]
    [DefaultValue("font-name:宋体;font-size:11pt;color:red")]
    [Description("要显示的页索引数值按钮的数目")]
    public string PageSelectStyle {
      get {
        object o=this.ViewState["_PageSelectStyle"];
        return (o==null)?"font-name:宋体;font-size:11pt;color:red":(string)o;
      }
      set {
        this.ViewState["_PageSelectStyle"]=value;
      }
    } // end PageSelectStyle

    /// <summary>
    /// 获取或设置数字之间的宽度。
    /// </summary>
    [Browsable(true)]
    [Category("分页")]
    [DefaultValue(5)]
    [Description("获取页数之间间隔像素。")]
    public int PagingButtonSpacing {
      get {
        object o=this.ViewState["_PagingButtonSpacing"];
        // The getter falls back to 5 when unset, matching the designer default.
        return (o==null)?5:int.Parse(o.ToString());
      }
      set {
        this.ViewState["_PagingButtonSpacing"]=value;
      }
    } // end PagingButtonSpacing
     
    /// <summary>
    /// 获取或设置页码格式。
    /// </summary>
    [Browsable(true)]
    [Category("分页")]
    [Description("页码格式")]
    public string NumericButtonTextFormatString {
      // Formatted with the page number as {0}, so the default renders page 7 as [7].
      get {
        object o=this.ViewState["_NumericButtonTextFormatString"];
        return (o==null)?"[{0}]":o.ToString();
      }
      set {
        this.ViewState["_NumericButtonTextFormatString"]=value;
      }
    } // end NumericButtonTextFormatString

    /// <summary>
    /// 获取或设置要进行分页的所有记录的总数。
    /// <value>要进行分页的所有记录的总数。</value>
    /// </summary>
    [Browsable(true),ReadOnly(true)]
    [Category("Data")]
    [DefaultValue(225)]
    [Description("要分页的所有记录的总数，该值须在程序运行时设置，默认值为225是为设计时支持而设置的参照值。")]
    public int RecordCount {
      // Unset reads as 0, which makes PageCount 0, so the application has to set this on each data
      // bind for anything to render.
      get {
        object o=this.ViewState["_RecordCount"];
        return (o==null)?0:(int)o;
      }
      set {
        this.ViewState["_RecordCount"]=value;
      }
    } // end RecordCount

    /// <summary>
    /// 获取所有记录的总页数；此属性为只读属性。
    /// <value>要显示的所有记录总页数。</value>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int PageCount {
      // Rounds up, e.g. 225 records at 10 per page gives 22.5, so 23 pages; 0 records gives 0
      // pages.
      get {
        return (int)Math.Ceiling(RecordCount/(double)PageSize);
      }
    } // end PageCount

    /// <summary>
    /// 获取或设置每页要显示的记录数。
    /// <value>每页要显示的记录数，默认值为10。</value>
    /// </summary>
    [Category("分页")]
    [DefaultValue(10)]
    [Description("每页显示的记录数")]
    [Browsable(true)]
    public int PageSize {
      get {
        object o=this.ViewState["_PageSize"];
        return (o==null)?10:(int)o;
      }
      set {
        this.ViewState["_PageSize"]=value;
      }
    } // end PageSize

    /// <summary>
    /// 获取或设置当前显示页的索引。
    /// <value>要显示的当前索引页的页索引，默认值为1。</value>
    /// </summary>
    [Category("分页")]
    [Browsable(true),ReadOnly(true)]
    [DefaultValue(1)]
    [Description("当前显示页的索引")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int CurrentPageIndex {
      // Clamps on every read without changing the stored value: stored 0 reads as 1, and stored 30
      // with 25 pages reads as 25. With 0 pages, the second test wins and the getter returns 0.
      get {
        object o=this.ViewState["_CurrentPageIndex"];
        int curPIndex=(o==null)?1:(int)o;
        if (curPIndex<1)
          return 1;
        else if (curPIndex>PageCount)
          return PageCount;
        else
          return curPIndex;
      }
      set {
        this.ViewState["_CurrentPageIndex"]=value;
      }
    } // end CurrentPageIndex
     
    /// <summary>
    /// 获取或设置页索引文本框输入值。
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private string InputPageNumber {
      // Holds the last typed page number that LoadPostData accepted. It round-trips in ViewState,
      // is echoed back as the text box value, and is the fallback argument when RaisePostBackEvent
      // receives none.
      get {
        object o=this.ViewState["_InputPageNumber"];
        return (o==null)?"":(string)o;
      }
      set {
        this.ViewState["_InputPageNumber"]=value;
      }
    } // end InputPageNumber

    #endregion

    /// <summary>
    /// 在 ASP.NET 页面上显示由服务器控件提供的内容。
    /// </summary>
    /// <param name="writer">要用于此输出的HtmlTextWriter。</param>
    protected override void RenderContents(HtmlTextWriter writer) {
      // A zero index only happens when PageCount is 0 (no records). This branch then writes 1 and
      // renders nothing, as the single-page branch does, leaving just the panel's own tag.
      if (CurrentPageIndex==0) {
        CurrentPageIndex=1;
      } else if (PageCount<=1) {
        return;
      } else {
        // Both layouts use one two-cell table; only the side that gets the custom info cell and
        // its percentage width changes, and the navigation plus input box always share the other
        // cell.
        if (CustomInfoAlign==Align.Left) {
          writer.Write("<table width=100%><tr><td align='left' width='"+CustomInfoSelectionWidth+"%'>");
          InputCustonInfo(writer);
          writer.Write("</td><td align='right'>");
          InputPage(writer);
          InputBoxSubmit(writer);
          writer.Write("</td></tr></table>");
        } else {
          writer.Write("<table width=100%><tr><td align='left'>");
          InputPage(writer);
          InputBoxSubmit(writer);
          writer.Write("</td><td align='right' width='"+CustomInfoSelectionWidth+"%'>");
          InputCustonInfo(writer);
          writer.Write("</td></tr></table>");
        }
      }
    }

    /// <summary>
    /// 输出页导航元素。
    /// </summary>
    /// <param name="writer">要用于此输出的HtmlTextWriter。</param>
    protected void InputPage(HtmlTextWriter writer) {
      //当前页所在的页组索引
      int pageStep=(CurrentPageIndex-1)/NumericButtonCount;
      //起始页索引
      int pageStartIndex=pageStep*NumericButtonCount;
      //结束页索引
      int pageEndIndex=(pageStartIndex+NumericButtonCount)>PageCount?PageCount:(pageStartIndex+NumericButtonCount);

      /*FIRST BEGIN*/
      if (CurrentPageIndex>1) {
        // Past page 1, First and Previous are postback links; on page 1 the same texts are written
        // as plain font elements, so the layout width stays stable.
        if (ShowFirstLast) {
          writer.AddAttribute(HtmlTextWriterAttribute.Href,Page.GetPostBackClientHyperlink(this,"1"));
          writer.AddAttribute("title","第一页");
          writer.RenderBeginTag(HtmlTextWriterTag.A);
          writer.Write(this.FirstPageText);
          writer.RenderEndTag();
          this.GetNbsp(PagingButtonSpacing,writer);
        }

        /*PrevPage BEGIN*/
        if (ShowPrevNext) {
          writer.AddAttribute(HtmlTextWriterAttribute.Href,Page.GetPostBackClientHyperlink(this,(CurrentPageIndex-1).ToString()));
          writer.AddAttribute("title","上一页");
          writer.RenderBeginTag(HtmlTextWriterTag.A);
          writer.Write(this.PrevPageText);
          writer.RenderEndTag();
          this.GetNbsp(PagingButtonSpacing,writer);
        }
        /*PREVPAGE END*/

      } else {
        if (ShowFirstLast) {
          writer.Write("<font title='第一页'>"+this.FirstPageText+"</font>");
          this.GetNbsp(PagingButtonSpacing,writer);
        }
        if (ShowPrevNext) {
          writer.Write("<font title='上一页'>"+this.PrevPageText+"</font>");
          this.GetNbsp(PagingButtonSpacing,writer);
        }
      }
      /*FIRSTPAGE END*/

      /*向前翻一页 ...  BEGIN*/
      if (CurrentPageIndex>NumericButtonCount) {
        if (ShowForwardBack) {
          // Goes to the first page of the previous group. With 10 buttons and current page 23, the
          // group starts at 20, so the target is 20-10+1 = 11.
          writer.AddAttribute(HtmlTextWriterAttribute.Href,Page.GetPostBackClientHyperlink(this,(pageStartIndex-NumericButtonCount+1).ToString()));
          writer.AddAttribute("title","向前翻");
          writer.RenderBeginTag(HtmlTextWriterTag.A);
          writer.Write(this.ForwardText);
          writer.RenderEndTag();
          this.GetNbsp(PagingButtonSpacing,writer);
        }
      } else {
        if (ShowForwardBack) {
          writer.Write("<font title='向前翻'>"+this.ForwardText+"</font>");
          this.GetNbsp(PagingButtonSpacing,writer);
        }
      }
      /*向前...  END*/

      /*页导航数字  BEGIN*/
      if (ShowPageIndex) {
        // The group is derived from CurrentPageIndex. With 10 buttons, current page 23 and 25
        // pages, the step is (23-1)/10 = 2, the start is 20, and the end is min(30, 25) = 25, so
        // buttons 21 to 25 are shown.
        for(int i=pageStartIndex+1;i<=pageEndIndex;i++)
          if (i==CurrentPageIndex) {
            // The current page is not a link; it is bolded and styled with PageSelectStyle instead
            // of PageStyle.
            writer.Write("<font style=\""+PageSelectStyle+"\" title='第"+i.ToString()+"页'>"+"<b>"+String.Format(NumericButtonTextFormatString,i.ToString())+"</b>"+"</font>");
            this.GetNbsp(PagingButtonSpacing,writer);
          } else {
            // The href is the framework's client postback script carrying this control's UniqueID
            // and the page number, which later arrives as the args of RaisePostBackEvent.
            writer.AddAttribute(HtmlTextWriterAttribute.Href,Page.GetPostBackClientHyperlink(this,i.ToString()));
            writer.AddAttribute("title","第"+i.ToString()+"页");
            writer.AddAttribute("Style",PageStyle);
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(String.Format(NumericButtonTextFormatString,i.ToString()));
            writer.RenderEndTag();
            this.GetNbsp(PagingButtonSpacing,writer);
          }
      }
      /*页导航数字  END*/

      /*向后翻一页 ...    BEGIN*/
      if (PageCount>NumericButtonCount && pageEndIndex<PageCount) {
        if (ShowForwardBack) {
          writer.AddAttribute(HtmlTextWriterAttribute.Href,Page.GetPostBackClientHyperlink(this,(pageEndIndex+1).ToString()));
          writer.AddAttribute("title","向后翻");
          writer.RenderBeginTag(HtmlTextWriterTag.A);
          writer.Write(this.BackText);
          writer.RenderEndTag();
          this.GetNbsp(PagingButtonSpacing,writer);
        }
      } else {
        if (ShowForwardBack) {
          writer.Write("<font title='向后翻'>"+this.BackText+"</font>");
          this.GetNbsp(PagingButtonSpacing,writer);
        }
      }
      /*向后 ...    END*/

      /*NEXTPAGE LASTPAGE  BEGIN*/
      if (CurrentPageIndex<PageCount) {        
        if (ShowPrevNext) {
          writer.AddAttribute(HtmlTextWriterAttribute.Href,Page.GetPostBackClientHyperlink(this,(CurrentPageIndex+1).ToString()));
          writer.AddAttribute("title","下一页");
          writer.RenderBeginTag(HtmlTextWriterTag.A);
          writer.Write(this.NextPageText);
          writer.RenderEndTag();
          this.GetNbsp(PagingButtonSpacing,writer);
        }
        if(ShowFirstLast) {
          // The last element in the row, so no spacing follows it, unlike every other button.
          writer.AddAttribute(HtmlTextWriterAttribute.Href,Page.GetPostBackClientHyperlink(this,PageCount.ToString()));
          writer.AddAttribute("title","最后一页");
          writer.RenderBeginTag(HtmlTextWriterTag.A);
          writer.Write(this.LastPageText);
          writer.RenderEndTag();
        }
      } else {
        if(ShowPrevNext) {
          writer.Write("<font title='下一页'>"+this.NextPageText+"</font>");
          this.GetNbsp(PagingButtonSpacing,writer);
        }
        if (ShowFirstLast)
          writer.Write("<font title='最后一页'>"+this.LastPageText+"</font>");
      }
      /*NEXTPAGE LASTPAGE  END*/
    }

    /// <summary>
    /// 是否要显示文本框，如果是则调用
    /// </summary>
    /// <param name="writer">要用于此输出的HtmlTextWriter。</param>
    private void InputBoxSubmit(HtmlTextWriter writer) {
      // Renders nothing unless ShowInputBox is set; OnPreRender uses the same flag to register the
      // docheck script this markup calls.
      if (ShowInputBox) {
        writer.Write("&nbsp;&nbsp;&nbsp;&nbsp;");
        writer.AddAttribute(HtmlTextWriterAttribute.Type,"text");
        writer.AddStyleAttribute(HtmlTextWriterStyle.Width,"30px");
        writer.AddAttribute(HtmlTextWriterAttribute.Value,this.InputPageNumber);
        writer.AddAttribute(HtmlTextWriterAttribute.Style,this.InputBoxStyle);
        // This name is the key LoadPostData reads back from the posted form, so the two must
        // change together.
        writer.AddAttribute(HtmlTextWriterAttribute.Name,UniqueID+"_input");
        writer.RenderBeginTag(HtmlTextWriterTag.Input);
        writer.RenderEndTag();

        writer.AddAttribute(HtmlTextWriterAttribute.Type,"Submit");
        if (SubmitButtonText=="")
          writer.AddAttribute(HtmlTextWriterAttribute.Value,"GO");
        else
          writer.AddAttribute(HtmlTextWriterAttribute.Value,this.SubmitButtonText);
        // Naming the button with UniqueID puts that key in the posted form when it is clicked,
        // which is how the framework routes the post to this control's LoadPostData.
        writer.AddAttribute(HtmlTextWriterAttribute.Name,UniqueID);
        // docheck is the script block registered in OnPreRender; returning false from it cancels
        // the submit.
        writer.AddAttribute(HtmlTextWriterAttribute.Onclick,"return docheck(document.all['"+UniqueID+"_input'])");
        writer.AddAttribute(HtmlTextWriterAttribute.Style,this.SubmitButtonStyle);
        writer.RenderBeginTag(HtmlTextWriterTag.Input);
        writer.RenderEndTag();
      }
    }

    /// <summary>
    /// 输出自定义信息
    /// </summary>
    /// <param name="writer">要用于此输出的HtmlTextWriter。</param>
    private void InputCustonInfo(HtmlTextWriter writer) {
      // Nothing is written unless ShowCustomInfo is set; an empty style skips the font wrapper.
      if (ShowCustomInfo) {
        if (CustomInfoStyle=="")
          writer.Write(CustomInfoText);
        else
          writer.Write("<font style=\""+CustomInfoStyle+"\">"+CustomInfoText+"</font>");
      }
    }

    /// <summary>
    /// 输出空格
    /// </summary>
    /// <param name="j1">空格数量</param>
    /// <param name="writer">要用于此输出的HtmlTextWriter。</param>
    protected void GetNbsp(int j1,HtmlTextWriter writer) {
      // Writes one entity per count, so spacing 5 gives five non-breaking spaces and zero or a
      // negative count writes none.
      for (int i=1;i<=j1;i++)
        writer.Write("&nbsp;");
    }

    protected override void OnPreRender(EventArgs e) {
      // Mirrors ShowInputBox at prerender time; its only use is deciding whether the validation
      // script is needed.
      ShowInput=(ShowInputBox)?true:false;
      //脚本代码
      string checkPageNumberScript="<script language=\"Javascript\">function docheck(el){var r=new RegExp(\"^\\\\s*(\\\\d+)\\\\s*$\");"
                    +"if(r.test(el.value)){if(RegExp.$1<1||RegExp.$1>"+PageCount+"){alert(\"页数必须介于1和"+PageCount+"之间！\");el.select();el.focus();return false;}return true;}"
                    +"alert(\"输入的页索引无效！\");el.select();el.focus();return false;}</script>";
      // The key is fixed, so the block is registered at most once per page however many pagers
      // show an input box.
      if (ShowInput && !Page.IsClientScriptBlockRegistered("checkinput"))
        Page.RegisterClientScriptBlock("checkinput",checkPageNumberScript);
      base.OnPreRender (e);
    } // end OnPreRender

    #region "IPostBackEventHandler 成员"

    /// <summary>
    /// 处理任何回传事件。
    /// </summary>
    /// <param name="args">事件参数</param>
    public void RaisePostBackEvent(string args) {
      try {
        // A null or empty argument means the call came from the page after LoadPostData registered
        // this control, so the stored typed number is used; links always pass their page number.
        if (args==null || args=="") args=InputPageNumber;
        int newIndex=int.Parse(args);
        this.OnPageChanged(new PageChangedEventArgs(newIndex)); 
      } catch (InvalidCastException) {
        throw new ArgumentException("页索引参数无效！");
      } catch(Exception e) {
        throw new Exception("出错了："+e.Message);
      }
    }
    #endregion

    #region "IPostBackDataHandler 成员"

    /// <summary>
    /// Receives the posted form collection. The typed value is range-checked against PageCount,
    /// which by this stage reflects the RecordCount reloaded from ViewState.
    /// </summary>
    public virtual bool LoadPostData(string pkey,NameValueCollection pcol) {
      //通过NameValueCollection对象可以进行各种参数的提交
      string inputValue=pcol[UniqueID+"_input"];
      // A missing or blank box is skipped, so a post without the box never raises the event.
      if (inputValue!=null && inputValue.Trim().Length>0) {
        try {
          // Non-numeric or overflowing input is ignored.
          int result=int.Parse(inputValue);
          // Only values from 1 to PageCount are accepted; e.g. 0 or 26 with 25 pages is dropped
          // silently, with no event raised.
          if (result>0 && result<=PageCount) { //只触发分页组件的提交按钮
            InputPageNumber=inputValue;
            // Asks the page to call RaisePostBackEvent on this control later in the postback,
            // which it does with a null argument, hence the fallback there.
            Page.RegisterRequiresRaiseEvent(this);
          }
        } catch (InvalidCastException) {
          throw new ArgumentException("输入的页索引无效！");
        } catch (FormatException) {
          // 忽略无效输入
        } catch (OverflowException) {
          // 忽略无效输入
        } catch(Exception e) {
          throw new Exception("出错了："+e.Message);
        }
      }
      // Always false, so the framework never calls RaisePostDataChangedEvent; the page change
      // travels through RaisePostBackEvent instead.
      return false;
    }

    /// <summary>
    /// Required by the interface; unreachable as long as LoadPostData returns false.
    /// </summary>
    public virtual void RaisePostDataChangedEvent() {}
    #endregion

    #region 事件触发

    /// <summary>
    /// 对CurrentPageIndex值的改变引发PageChanged事件。该方法与每个控件的“OnXXX”方法相类似。
    /// </summary>
    /// <param name="e">包含事件数据的 PageChangedEventArgs。</param>
    protected virtual void OnPageChanged(PageChangedEventArgs e) {
      // Raises the event without touching CurrentPageIndex or checking the index, and does nothing
      // when no handler is attached.
      if (PageChanged != null)
        PageChanged(this,e);
    }
    #endregion
  } // end AspNetPager
} // end namespace WelroVex
