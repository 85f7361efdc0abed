using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace WelroVex
{   
    /// <summary>
    /// Pager Designer
    /// </summary>
    public class PagerDesigner : PanelDesigner
    {
        #region constructor

        /// <summary>
        /// Pager Designer
        /// </summary>
        public PagerDesigner()
        {
            // Sets the base designer to read-only; the design surface shows only the markup built
            // in GetDesignTimeHtml.
            base.ReadOnly = true;
        }

        #endregion  

        #region  GetDesignTimeHtml

        /// <summary>
        /// get design time html
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
        {
            // Any exception while building the preview returns the error placeholder instead of
            // reaching the designer. This covers a failed cast, a zero button count and a bad
            // numeric format string.
            try
            {
                // Throws InvalidCastException if the designer is attached to something other than
                // AspNetPager. The catch below handles it.
                AspNetPager pager = (AspNetPager)this.Component;
                int NumericButtonCount = pager.NumericButtonCount;
                // All preview markup is written into this buffer and returned as one string at the
                // end.
                System.IO.StringWriter sw = new System.IO.StringWriter();
                HtmlTextWriter hw = new HtmlTextWriter(sw);      
                
                //虚拟数据
                int savedRecordCount = pager.RecordCount;
                pager.RecordCount = 225;
                
                NumericButtonCount = pager.NumericButtonCount;
                int PageCount = pager.PageCount;
                // The upper clamp runs before the lower one. When PageCount is zero the index
                // first drops to 0 and is then raised to 1, so the block arithmetic below always
                // starts from a page of at least 1.
                if (pager.CurrentPageIndex > PageCount)
                    pager.CurrentPageIndex = PageCount;
                if (pager.CurrentPageIndex <= 0)
                    pager.CurrentPageIndex = 1;

                int recordCount = pager.RecordCount;
                int currentIndex = pager.CurrentPageIndex;

                // Pages are shown in fixed blocks of NumericButtonCount. With NumericButtonCount
                // 10 and current page 23, start is 2, min is 20 and the links cover pages 21 to
                // 30. A NumericButtonCount of zero throws DivideByZeroException, which the catch
                // below turns into the error placeholder.
                int start = (pager.CurrentPageIndex - 1) / NumericButtonCount;
                int min = start * NumericButtonCount;
                int max;
                // max is capped at PageCount, so the last block can be shorter. With PageCount 23,
                // NumericButtonCount 10 and current page 23, min is 20 and max is 23, so only
                // pages 21 to 23 are drawn.
                if (min + NumericButtonCount > PageCount)
                    max = PageCount;
                else
                    max = min + NumericButtonCount;

                // The left layout puts the info cell first and the links after it. The other
                // branch writes the links first and the info cell last.
                if (pager.CustomInfoAlign == Align.Left)
                {
                    
                    LiteralControl intro;
                    // CustomInfoSelectionWidth is used as a percentage width for the info cell.
                    intro = new LiteralControl("<table width=100%><tr><td align='left' width='" + pager.CustomInfoSelectionWidth + "%'>");
                    intro.RenderControl(hw);

                    if (pager.ShowCustomInfo)
                        if (pager.CustomInfoStyle == "")
                        {
                            intro = new LiteralControl(pager.CustomInfoText);
                            intro.RenderControl(hw);
                        }
                        else
                        {
                            // Only when CustomInfoStyle is set, this shows, in place of the
                            // CustomInfoText, a generated line from PageSize, CurrentPageIndex
                            // and PageCount. The text is then wrapped in that style. With an empty
                            // style the stored text is written unchanged.
                            string infoText = "<font style=\"font-name:宋体;font-size:11pt;\">每页：" + pager.PageSize + "条记录, 当前页/总页数：" + pager.CurrentPageIndex + "/" + pager.PageCount + "</font>";
                            intro = new LiteralControl("<font style=\"" + pager.CustomInfoStyle + "\">" + infoText + "</font>");
                            intro.RenderControl(hw);
                        }

                    intro = new LiteralControl("</td><td align='right'>");
                    intro.RenderControl(hw);                            

                    // First and previous become links only from page 2 onward. On page 1 they are
                    // drawn as plain text with a tooltip, so the same slots keep their place.
                    if (pager.CurrentPageIndex > 1)
                    {
                        if (pager.ShowFirstLast)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.FirstPageText;
                            href.HRef = pager.FirstPageText;
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        if (pager.ShowPrevNext)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.PrevPageText;
                            href.HRef = pager.PrevPageText;
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {
                        if (pager.ShowFirstLast)
                        {
                            intro = new LiteralControl("<font title='第一页'>" + pager.FirstPageText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        if (pager.ShowPrevNext)
                        {
                            intro = new LiteralControl("<font title='上一页'>" + pager.PrevPageText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }

                    // The forward link is live only once the current page lies past the first
                    // block. For pages 1 to NumericButtonCount it is drawn as plain text.
                    if (pager.CurrentPageIndex > pager.NumericButtonCount)
                    {
                        if (pager.ShowForwardBack)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.ForwardText;
                            href.HRef = pager.ForwardText;
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {
                        if (pager.ShowForwardBack)
                        {
                            intro = new LiteralControl("<font title='向前翻'>" + pager.ForwardText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }

                    if (pager.ShowPageIndex)
                    {
                        for (int i = min + 1; i <= max; i++)
                        {
                            if (i == pager.CurrentPageIndex)
                            {
                                // The current page is not a link. It is bold text in
                                // PageSelectStyle with a tooltip, and the rest of the block are
                                // anchors in PageStyle.
                                intro = new LiteralControl("<font style=\"" + pager.PageSelectStyle + "\" title='第" + i.ToString() + "页'><b>" + string.Format(pager.NumericButtonTextFormatString, i.ToString()) + "</b></font>");
                                intro.RenderControl(hw);

                                if (pager.PagingButtonSpacing > 0)
                                {
                                    intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                    intro.RenderControl(hw);
                                }
                            }
                            else
                            {
                                HtmlAnchor href = new HtmlAnchor();
                                // NumericButtonTextFormatString receives the page number as
                                // argument {0}. A malformed format string throws FormatException,
                                // which ends in the error placeholder.
                                href.InnerHtml = string.Format(pager.NumericButtonTextFormatString, i.ToString());
                                href.HRef = string.Format(pager.NumericButtonTextFormatString, i.ToString());
                                href.Attributes.Add("style", pager.PageStyle);
                                href.RenderControl(hw);

                                if (pager.PagingButtonSpacing > 0)
                                {
                                    intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                    intro.RenderControl(hw);
                                }
                            }
                        }
                    }

                    // The back link is live only while pages remain after the current block.
                    // Otherwise it is drawn as plain text with a tooltip.
                    if (pager.PageCount > pager.NumericButtonCount && max < pager.PageCount)
                    {
                        if (pager.ShowForwardBack)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.BackText;
                            href.HRef = "向后翻";
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {
                        if (pager.ShowForwardBack)
                        {
                            intro = new LiteralControl("<font title='向后翻'>" + pager.BackText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }

                    // Next and last are links only while the current page is below PageCount. On
                    // the last page they fall back to plain text.
                    if (pager.CurrentPageIndex < pager.PageCount)
                    {
                        if (pager.ShowPrevNext)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.NextPageText;
                            href.HRef = "下一页";
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        if (pager.ShowFirstLast)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.LastPageText;
                            href.HRef = "最后一页";
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {
                        if (pager.ShowPrevNext)
                        {
                            intro = new LiteralControl("<font title='下一页'>" + pager.NextPageText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        // In its plain-text form the last-page text has no trailing spacing after
                        // it.
                        if (pager.ShowFirstLast)
                        {
                            intro = new LiteralControl("<font title='最后一页'>" + pager.LastPageText + "</font>");
                            intro.RenderControl(hw);
                        }
                    }

                    // The input box and button are drawn only when ShowInputBox is set. They
                    // follow the links, with four non-breaking spaces in between.
                    if (pager.ShowInputBox)
                    {
                        intro = new LiteralControl("&nbsp;&nbsp;&nbsp;&nbsp;");
                        intro.RenderControl(hw);

                        // The constructor argument becomes the input's type attribute, and a size
                        // of 1 keeps the box one character wide.
                        HtmlInputText text = new HtmlInputText("Text");
                        text.Size = 1;
                        text.Attributes.Add("style", pager.InputBoxStyle);
                        text.RenderControl(hw);

                        // The constructor argument becomes the button's type attribute.
                        HtmlInputButton jButton = new HtmlInputButton("Submit");
                        // An empty SubmitButtonText falls back to the label GO.
                        if (pager.SubmitButtonText == "")
                            jButton.Value = "GO";
                        else
                            jButton.Value = pager.SubmitButtonText;

                        jButton.Attributes.Add("style", pager.SubmitButtonStyle);
                        jButton.RenderControl(hw);
                    }

                    intro = new LiteralControl("</td></tr></table>");
                    intro.RenderControl(hw);

                }
                else
                {
                    LiteralControl intro;
                    intro = new LiteralControl("<table width=100%><tr><td align='left'>");
                    intro.RenderControl(hw);

                    if (pager.CurrentPageIndex > 1)
                    {
                        if (pager.ShowFirstLast)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.FirstPageText;
                            href.HRef = pager.FirstPageText;
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        if (pager.ShowPrevNext)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.PrevPageText;
                            href.HRef = pager.PrevPageText;
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {
                        if (pager.ShowFirstLast)
                        {
                            intro = new LiteralControl("<font title='第一页'>" + pager.FirstPageText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        if (pager.ShowPrevNext)
                        {
                            intro = new LiteralControl("<font title='上一页'>" + pager.PrevPageText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }

                    // Same forward rule as the left layout: live only past the first block.
                    if (pager.CurrentPageIndex > pager.NumericButtonCount)
                    {
                        if (pager.ShowForwardBack)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.ForwardText;
                            href.HRef = pager.ForwardText;
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {

                        if (pager.ShowForwardBack)
                        {
                            intro = new LiteralControl("<font title='向前翻'>" + pager.ForwardText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }

                    if (pager.ShowPageIndex)
                    {
                        // Same block range as the left layout: pages min + 1 through max, with the
                        // current page emphasised.
                        for (int i = min + 1; i <= max; i++)
                        {
                            if (i == pager.CurrentPageIndex)
                            {
                                intro = new LiteralControl("<font style=" + pager.PageSelectStyle + " title='第" + i.ToString() + "页'><b>" + string.Format(pager.NumericButtonTextFormatString, i.ToString()) + "</b></font>");
                                intro.RenderControl(hw);

                                if (pager.PagingButtonSpacing > 0)
                                {
                                    intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                    intro.RenderControl(hw);
                                }
                            }
                            else
                            {
                                HtmlAnchor href = new HtmlAnchor();
                                href.InnerHtml = string.Format(pager.NumericButtonTextFormatString, i.ToString());
                                href.Attributes.Add("style", pager.PageStyle);
                                href.HRef = string.Format(pager.NumericButtonTextFormatString, i.ToString());
                                href.RenderControl(hw);

                                if (pager.PagingButtonSpacing > 0)
                                {
                                    intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                    intro.RenderControl(hw);
                                }
                            }
                        }
                    }

                    // Same back rule as the left layout: live only while pages remain after the
                    // current block.
                    if (pager.PageCount > pager.NumericButtonCount && max < pager.PageCount)
                    {
                        if (pager.ShowForwardBack)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.BackText;
                            href.HRef = "向后翻";
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {
                        if (pager.ShowForwardBack)
                        {
                            intro = new LiteralControl("<font title='向后翻'>" + pager.BackText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }

                    // Same next/last rule as the left layout: links only before the final page.
                    if (pager.CurrentPageIndex < pager.PageCount)
                    {
                        if (pager.ShowPrevNext)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.NextPageText;
                            href.HRef = "下一页";
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        if (pager.ShowFirstLast)
                        {
                            HtmlAnchor href = new HtmlAnchor();
                            href.InnerHtml = pager.LastPageText;
                            href.HRef = "最后一页";
                            href.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }
                    }
                    else
                    {
                        if (pager.ShowPrevNext)
                        {
                            intro = new LiteralControl("<font title='下一页'>" + pager.NextPageText + "</font>");
                            intro.RenderControl(hw);

                            if (pager.PagingButtonSpacing > 0)
                            {
                                intro = new LiteralControl(this.GetNbsp(pager.PagingButtonSpacing));
                                intro.RenderControl(hw);
                            }
                        }

                        if (pager.ShowFirstLast)
                        {
                            intro = new LiteralControl("<font title='最后一页'>" + pager.LastPageText + "</font>");
                            intro.RenderControl(hw);
                        }
                    }

                    // In this layout the input box comes before the info text rather than after
                    // the links.
                    if (pager.ShowInputBox)
                    {
                        intro = new LiteralControl("&nbsp;&nbsp;&nbsp;&nbsp;");
                        intro.RenderControl(hw);

                        HtmlInputText text = new HtmlInputText("Text");
                        text.Attributes.Add("style", pager.InputBoxStyle);
                        text.Size = 1;
                        text.RenderControl(hw);

                        HtmlInputButton jButton = new HtmlInputButton("Submit");
                        // Same fallback as the left layout: an empty SubmitButtonText shows GO.
                        if (pager.SubmitButtonText == "")
                            jButton.Value = "GO";
                        else
                            jButton.Value = pager.SubmitButtonText;

                        jButton.Attributes.Add("style", pager.SubmitButtonStyle);
                        jButton.RenderControl(hw);

                        intro = new LiteralControl("</td><td align='right' width='" + pager.CustomInfoSelectionWidth + "%'>");
                        intro.RenderControl(hw);
                    }

                    // In this layout the info text is written after the links and the optional
                    // input box.
                    if (pager.ShowCustomInfo)
                        if (pager.CustomInfoStyle == "")
                        {
                            intro = new LiteralControl(pager.CustomInfoText);
                            intro.RenderControl(hw);
                        }
                        else
                        {
                            // Same rule as the left layout: a non-empty CustomInfoStyle shows a
                            // generated line in place of CustomInfoText.
                            string infoText = "<font style=\"font-name:宋体;font-size:11pt;\">每页：" + pager.PageSize + "条记录, 当前页/总页数：" + pager.CurrentPageIndex + "/" + pager.PageCount + "</font>";
                            intro = new LiteralControl("<font style=\"" + pager.CustomInfoStyle + "\">" + infoText + "</font>");
                            intro.RenderControl(hw);
                        }

                    intro = new LiteralControl("</td></tr></table>");
                    intro.RenderControl(hw);

                }

                // Returns everything written to the buffer by the chosen layout.
                pager.RecordCount = savedRecordCount;
                return sw.ToString();
            }
            catch (Exception ex)
            {
                return this.GetErrorDesignTimeHtml(ex);
            }


        }

        #endregion  

        #region GetNbsp

        /// <summary>
        /// Returns i copies of "&amp;nbsp" joined together, so 3 gives
        /// "&amp;nbsp&amp;nbsp&amp;nbsp". Zero or a negative count gives an empty string. Callers
        /// only call it when PagingButtonSpacing is above zero.
        /// </summary>
        protected string GetNbsp(int i)
        {
            string a = "";
            for (int j = 1; j <= i;j++)
                a += "&nbsp";
            return a;
        }

        #endregion

        #region GetErrorDesignTimeHtml

        /// <summary>
        /// Gets an error message if constructing the design-time markup
        /// for the control will cause an exception.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected override string GetErrorDesignTimeHtml(Exception e)
        {
            // The exception's message is appended to a fixed prefix, and the base designer wraps
            // the result in a placeholder box.
            string errorMessage = "创建控件时出错！" + e.Message;
            return CreatePlaceHolderDesignTimeHtml(errorMessage);
        }

        #endregion
    }
}
