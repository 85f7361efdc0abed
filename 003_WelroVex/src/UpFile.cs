/*
 * Renders a self-contained upload panel for an ASP.NET Web Forms page. The panel has a header with
 * an optional icon and a size or type hint, a file picker with an upload button, a text box or
 * drop-down listing uploaded files with a delete button, and a status label. CreateChildControls
 * adds the child controls in a fixed order, and both click handlers find them again by their
 * position in Controls, so that order is shared state. Uploaded files are saved under the virtual
 * folder in Http. Their names are kept in view state as Text (Http plus the original names) and
 * Value (Http plus the saved names), joined by commas when several files are allowed. Every
 * property setter clears ChildControlsCreated, so the next EnsureChildControls call rebuilds the
 * markup from the new settings.
 */
using System;  
using System.Drawing;  
using System.Web;
using System.Web.UI; 
using System.Web.UI.WebControls;  
using System.Web.UI.Design; 
using System.ComponentModel; 
using System.Web.UI.HtmlControls; 

namespace WelroVex
{
    /// <summary>
    /// Implements INamingContainer, so the fixed child IDs btn_Up, txt_View, ddl_View, btn_Del and
    /// lbl_Msg get this control's ID as a prefix and several instances can sit on one page.
    /// </summary>
    public class UpFile : WebControl,INamingContainer
    {
        /// <summary>
        /// Backing field for ImageUrl; an empty string means no icon is written into the header.
        /// </summary>
        public string str_ImageUrl=string.Empty;
        [DescriptionAttribute("表格图标"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint),Editor(typeof(ImageUrlEditor),typeof(System.Drawing.Design.UITypeEditor))]
        public string ImageUrl
        {
            get
            {
                return this.str_ImageUrl;
            }
            set
            {
                this.str_ImageUrl=value;
                // Marking the children as not created makes the next EnsureChildControls call, as
                // in Render, run CreateChildControls again with the new value; the other setters
                // do the same.
                this.ChildControlsCreated=false;
            }
        }

        /// <summary>
        /// Color.Empty stands for "not set": the getter swaps it for the default and stores that,
        /// so assigning Color.Empty later brings the default back.
        /// </summary>
        public Color cl_HeaderBgColor=Color.Empty;
        [DescriptionAttribute("表格表头背景色,默认值为蓝色"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public Color HeaderBgColor
        {
            get
            {
                if(this.cl_HeaderBgColor.IsEmpty)
                {
                    // Color.FromName with a hex string gives a color whose Name is that string;
                    // GetRGB sees the '#' in it and passes the name through unchanged.
                    this.cl_HeaderBgColor=Color.FromName("#7EA2E2");
                }
                return this.cl_HeaderBgColor;
            }
            set
            {
                this.cl_HeaderBgColor=value;
                this.ChildControlsCreated=false;
            }
        }

        /// <summary>
        /// Overrides WebControl's property with a separate field and never calls the base, so the
        /// color reaches only the generated table markup and not the control's own style.
        /// </summary>
        public Color cl_BorderColor=Color.Empty;
        [DescriptionAttribute("表格边框颜色,默认值为蓝色"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public override Color BorderColor
        {
            get
            {
                if(this.cl_BorderColor.IsEmpty)
                {
                    this.cl_BorderColor=Color.FromName("#3677b1");
                }
                return this.cl_BorderColor;
            }
            set
            {
                this.cl_BorderColor=value;
                this.ChildControlsCreated=false;
            }
        }

        public Color cl_TitleFontColor=Color.Empty;
        [DescriptionAttribute("标题文字颜色,默认值为白色"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public Color TitleFontColor
        {
            get
            {
                if(this.cl_TitleFontColor.IsEmpty)
                {
                    this.cl_TitleFontColor=Color.FromName("#ffffff");
                }
                return this.cl_TitleFontColor;
            }
            set
            {
                this.cl_TitleFontColor=value;
                this.ChildControlsCreated=false;
            }
        }


        /// <summary>
        /// Unit.Empty means unset; the getter then stores 430, which the implicit int conversion
        /// turns into 430 pixels. Like BorderColor, the value feeds the table markup rather than
        /// the base style.
        /// </summary>
        public Unit unit_Ctl_Width=Unit.Empty;
        [DescriptionAttribute("控件宽度"),CategoryAttribute("上传属性设置"),Bindable(true)]
        public override Unit Width
        {
            get
            {
                if(this.unit_Ctl_Width.IsEmpty)
                {
                    this.unit_Ctl_Width=430;
                }
                return this.unit_Ctl_Width;
            }
            set
            {
                this.unit_Ctl_Width=value;
                this.ChildControlsCreated=false;
            }
        }

        public Unit unit_Ctl_Height=Unit.Empty;
        [DescriptionAttribute("控件高度"),CategoryAttribute("上传属性设置")]
        public override Unit Height
        {
            get
            {
                if(this.unit_Ctl_Height.IsEmpty)
                {
                    // An unset height becomes 100 pixels in the same way.
                    this.unit_Ctl_Height=100;
                }
                return this.unit_Ctl_Height;
            }
            set
            {
                this.unit_Ctl_Height=value;
                this.ChildControlsCreated=false;
            }
        }

        /// <summary>
        /// Virtual folder prefixed to every saved file name and to the names kept in Text and
        /// Value, and stripped from them again for display. It must end with a slash to join
        /// correctly, e.g. 'downloads/' plus 'a.txt'.
        /// </summary>
        public string str_Http=string.Empty;
        [DescriptionAttribute("上传文件指定目录。请使用相对路径,路径最后需带斜杠,默认为downloads/"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public string Http
        {
            get
            {
                // Only the empty string falls back to 'downloads/'.
                if(this.str_Http=="")
                {
                    str_Http="downloads/";
                }
                return this.str_Http;
            }
            set
            {
                this.str_Http=value;
                this.ChildControlsCreated=false;
            }
        }


        /// <summary>
        /// Byte limit checked against the posted ContentLength; zero, the default, turns the check
        /// off.
        /// </summary>
        public int int_Size;
        [DescriptionAttribute("限制上传文件大小,默认上传多大都可以,以字节为单位"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public int Size
        {
            get
            {
                return this.int_Size;
            }
            set
            {
               this.int_Size=value;
               this.ChildControlsCreated=false;
            }

        }

        /// <summary>
        /// Comma-separated list of allowed extensions without dots; an empty string allows any
        /// type. Each entry is compared exactly against the lowercased extension.
        /// </summary>
        public string str_Type=string.Empty;
        [DescriptionAttribute("限制上传文件类型,默认任何类型,比如只能上传rar,zip文件:'rar,zip'"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public string Type
        {
            get
            {
                return this.str_Type;
            }
            set
            {
                this.str_Type=value;
                this.ChildControlsCreated=false;
            }
        }


        /// <summary>
        /// type_Ran.No keeps the posted file name; type_Ran.Yes saves under a name from
        /// GetDataRandom plus the original extension.
        /// </summary>
        public type_Ran enum_Ran;
        [DescriptionAttribute("上传的文件名是否修改为随机"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public type_Ran IsRandom
        {
            get
            {
                return this.enum_Ran;
            }
            set
            {
                this.enum_Ran=value;
                this.ChildControlsCreated=false;
            }
        }

        /// <summary>
        /// type_Mode.One holds one file at a time in a text box; any other value lists several
        /// files in a drop-down.
        /// </summary>
        public type_Mode enum_Mode;
        [DescriptionAttribute("是否支持多个文件上传"),CategoryAttribute("上传属性设置"),RefreshProperties(RefreshProperties.Repaint)]
        public type_Mode Mode
        {
            get
            {
                return this.enum_Mode;
            }
            set
            {
                this.enum_Mode=value;
                this.ChildControlsCreated=false;
            }

        }


        /// <summary>
        /// Original names, each prefixed with Http and comma-joined in multi-file mode. They sit in
        /// view state to survive postbacks, and their entry positions line up with Value.
        /// </summary>
        [DescriptionAttribute("获得上传文件原名字"),CategoryAttribute("上传属性设置"),Browsable(false),RefreshProperties(RefreshProperties.Repaint)]
        public string Text
        {
            get
            {
                if(ViewState["text"]==null)
                {
                    ViewState["text"]=("");
                }
                return (string)ViewState["text"];
            }
            set
            {
                ViewState["text"]=value;
                this.ChildControlsCreated=false;
            }
        }


        /// <summary>
        /// Saved paths relative to the page: Http plus either the original or the random name. The
        /// delete handler maps these to disk.
        /// </summary>
        [DescriptionAttribute("获得上传文件随机文件名"),CategoryAttribute("上传属性设置"),Browsable(false),RefreshProperties(RefreshProperties.Repaint)]
        public string Value
        {
            get
            {
                if(ViewState["value"]==null)
                {
                    ViewState["value"]=("");
                }
                return (string)ViewState["value"];
            }
            set
            {
                ViewState["value"]=value;
                this.ChildControlsCreated=false;
            }
        }

        /// <summary>
        /// Builds the panel as literal HTML interleaved with server controls, then restores the
        /// display from Text and Value. The click handlers reach controls by the index they get
        /// here: 3 file input, 5 upload button, 7 text box, 8 drop-down, 10 delete button, 12
        /// status label. Adding or removing any control, literals included, shifts these indexes.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first lets a rebuild after a property change start from an empty tree
            // instead of appending a second copy of the panel.
            this.Controls.Clear();

            string strImg=ImageUrl;
            if(strImg!="")
            {
                strImg="<img src='"+ImageUrl+"' border=0 align='absmiddle'>";
            }

            string strHtml;
            // Width and Height go through their getters, so unset values render as 430px and
            // 100px.
            strHtml="<table style='FILTER:dropshadow(color=#EDEDF8,offx=3.3,offy=3.3,positive=1);' cellSpacing='0' cellPadding='0' width='"+this.Width.ToString()+"' height='"+this.Height.ToString()+"' border='0'>";
            strHtml=strHtml+"<tr><td><table width='100%' height='100%' cellSpacing='0' borderColorDark='#ffffff' cellPadding='1' align='center' bgColor='#FFFFFF' borderColorLight="+GetRGB(this.BorderColor)+" border='1'>";
            strHtml=strHtml+"<tr bgcolor='"+GetRGB(this.HeaderBgColor)+"' height='28'><td colSpan='2'><TABLE cellSpacing='0' cellPadding='0' width='100%' border='0'><tr><td>&nbsp;&nbsp;"+strImg+"<font style='font-size: 14px; color: "+GetRGB(this.TitleFontColor)+";'>上传文件 </font><font style='font-size: 13px; color: "+GetRGB(this.TitleFontColor)+";'>";
            this.Controls.Add(new LiteralControl(strHtml));

            Label lbl_Message=new Label();
            // The header hint covers four cases: no limits gives an empty label, Size alone a size
            // hint, Type alone a type hint, and both a combined hint, e.g. Size 1024 with Type
            // 'rar,zip'.
            if(this.Type=="")
            {
                if(this.Size==0)
                {
                    lbl_Message.Text="";
                }
                else
                {
                    lbl_Message.Text="(请上传小于"+this.Size+"字节文件!)";
                }
            }
            else
            {
                if(this.Size==0)
                {
                    lbl_Message.Text="(请上传"+this.Type+"类型文件!)";
                }
                else
                {
                    lbl_Message.Text="(请上传小于"+this.Size+"字节,"+this.Type+"类型文件!)";
                }
            }
            this.Controls.Add(lbl_Message);

            this.Controls.Add(new LiteralControl("</font></td></tr></table></td></tr><tr  height='28'><td><TABLE cellSpacing='0' cellPadding='0' width='100%' height='100%' border='0'><tr><td  style='FILTER: dropshadow(color=#F2F8DA,offx=1,offy=1);' vAlign='center'><FONT face='宋体'  size='2' color='#666666'>&nbsp;&nbsp;上传文件&nbsp;&nbsp;</font></td></tr></table></td><td><TABLE cellSpacing='0' cellPadding='0' width='100%' height='100%' border='0'><tr><td  style='FILTER: dropshadow(color=#F2F8DA,offx=1,offy=1);'>&nbsp;&nbsp;"));

            HtmlInputFile fil_Up=new HtmlInputFile();
            // Swallowing key presses stops the user from typing a path, so the file has to be
            // picked through the browse dialog.
            fil_Up.Attributes.Add("onkeypress","return false;");
            fil_Up.Attributes.Add("style","height:21px;width:220px;BORDER-RIGHT: graytext 1px solid; BORDER-TOP: graytext 1px solid; BORDER-LEFT: graytext 1px solid; BORDER-BOTTOM: graytext 1px solid");
            this.Controls.Add(fil_Up);

            this.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));

            Button btn_Up=new Button();
            btn_Up.Click+=new EventHandler(btn_UpFile_Click);
            btn_Up.Text="上传";
            btn_Up.Attributes.Add("style","background-color:Gainsboro;border-color:Gray;border-width:1px;border-style:solid;height:21px;width:60px;");
            // Fixed IDs keep the buttons' postback names stable across rebuilds, so the Click
            // events are routed back to these handlers.
            btn_Up.ID="btn_Up";
            this.Controls.Add(btn_Up);

            this.Controls.Add(new LiteralControl("</td></tr></table></td></tr><tr  height='28'><td><TABLE cellSpacing='0' cellPadding='0' width='100%' height='100%' border='0'><tr><td  style='FILTER: dropshadow(color=#F2F8DA,offx=1,offy=1);' vAlign='center'><FONT face='宋体' size='2' color='#666666'>&nbsp;&nbsp;删除文件</font></td></tr></table></td><td><TABLE cellSpacing='0' cellPadding='0' width='100%' height='100%' border='0'><tr><td  style='FILTER: dropshadow(color=#F2F8DA,offx=1,offy=1);' vAlign='center'>&nbsp;&nbsp;"));
            TextBox txt_View=new TextBox();
            txt_View.Attributes.Add("style","BORDER-RIGHT: graytext 1px solid; BORDER-TOP: graytext 1px solid; BORDER-LEFT: graytext 1px solid; BORDER-BOTTOM: graytext 1px solid");
            txt_View.Enabled=false;
            txt_View.ID="txt_View";
            this.Controls.Add(txt_View);

            DropDownList ddl_View=new DropDownList();
            ddl_View.ID="ddl_View";
            // View state is off, so the list is refilled from Value and Text whenever the tree is
            // built rather than restoring itself.
            ddl_View.EnableViewState=false;
            this.Controls.Add(ddl_View);

            this.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));

            Button btn_Del=new Button();
            btn_Del.Text="删除";
            // Delete starts disabled and is enabled below only when a file is stored, or always in
            // multi-file mode.
            btn_Del.Enabled=false;
            btn_Del.Click+=new EventHandler(btn_Del_Click);
            btn_Del.Attributes.Add("style","background-color:Gainsboro;border-color:Gray;border-width:1px;border-style:solid;height:21px;width:60px;");
            btn_Del.ID="btn_Del";
            this.Controls.Add(btn_Del);

            if(this.Mode==type_Mode.One)
            {
                txt_View.Visible=true;
                ddl_View.Visible=false;
                // Both Value and Text must be non-empty. Then the stored name minus Http is shown,
                // and upload is locked until that file is deleted.
                if(this.Value!=""&this.Text!="")
                {
                    txt_View.Text=this.Text.Replace(Http,"");
                    btn_Del.Enabled=true;
                    btn_Up.Enabled=false;
                }
            }
            else
            {
                txt_View.Visible=false;
                ddl_View.Visible=true;
                if(this.Value!=""&this.Text!="")
                {
                    // Value and Text are split in parallel and paired by index, with the loop
                    // driven by the Value count, so both must hold the same number of entries.
                    // Example: Value 'downloads/x1.rar,downloads/x2.rar' with Text
                    // 'downloads/a.rar,downloads/b.rar' gives the items a.rar->x1.rar and
                    // b.rar->x2.rar.
                    string[] va_Value=this.Value.Split(',');
                    string[] va_Text=this.Text.Split(',');
                    for(int jj=0;jj<va_Value.Length;jj++)
                    {
                        ListItem li_View=new ListItem(va_Text[jj].Replace(Http,""),va_Value[jj].Replace(Http,""));
                        ddl_View.Items.Add(li_View);
                    }
                    txt_View.Text=this.Text.Replace(Http,"");
                    btn_Del.Enabled=true;
                }
                // In multi-file mode delete stays enabled even with an empty list; btn_Del_Click
                // does nothing when no item is selected.
                btn_Del.Enabled=true;
            }
            this.Controls.Add(new LiteralControl("</td></tr></table></td></tr><tr><td colSpan='2'><TABLE cellSpacing='0' cellPadding='0' width='100%' height='100%' border='0'><tr  height='28'><td  style='FILTER: dropshadow(color=#F2F8DA,offx=1,offy=1);' vAlign='center'><FONT face='宋体' size='2' color='#666666'>&nbsp;&nbsp;"));

            // The status label is reset to the upload prompt on every rebuild; the click handlers
            // write their results into it afterwards.
            Label lbl_Msg=new Label();
            lbl_Msg.Attributes.Add("style","color:Gray;font-size:10pt;");
            lbl_Msg.Text="请上传文件!";
            lbl_Msg.ID="lbl_Msg";
            this.Controls.Add(lbl_Msg);

            this.Controls.Add(new LiteralControl("</font></td></tr></table></td><tr></table></td></tr></table>"));           
        }

        /// <summary>
        /// EnsureChildControls runs CreateChildControls only while ChildControlsCreated is false,
        /// so markup changed by a setter is rebuilt before the base class writes the children.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            this.EnsureChildControls();		
            base.Render(output);
        }

        /// <summary>
        /// Checks the posted file against Size, Type and name collisions, saves it under Http, and
        /// records its names in view state and in the visible text box or drop-down. Each rejection
        /// sets lbl_Msg and returns before anything is saved or recorded.
        /// </summary>
        protected void btn_UpFile_Click(Object sender,EventArgs e)
        {
            // Child controls are fetched by position, matching the order in which
            // CreateChildControls adds them; any change there must be mirrored here and in
            // btn_Del_Click.
            HtmlInputFile fil_Up=(HtmlInputFile)this.Controls[3];
            TextBox txt_View=(TextBox)this.Controls[7];
            DropDownList ddl_View=(DropDownList)this.Controls[8];
            Button btn_Del=(Button)this.Controls[10];
            Button btn_Up=(Button)this.Controls[5];
            Label lbl_Msg=(Label)this.Controls[12];

            // An empty FileName means the form was posted with no file chosen.
            if(fil_Up.PostedFile.FileName=="")
            {
                lbl_Msg.Text="请选择上传文件!";
            }
            else
            {
                // Size 0 skips this check. Otherwise, with Size 1024, a 2000-byte file is rejected
                // but a file of exactly 1024 bytes passes.
                if(this.Size.ToString()!="0"&&fil_Up.PostedFile.ContentLength>this.Size)
                {
                    lbl_Msg.Text="请上传小于"+this.Size.ToString()+"字节文件!";
                    return;
                }
                if(Type!="")
                {
                    // The extension is the text after the last dot, lowercased: 'Pack.ZIP' gives
                    // 'zip', which matches Type 'rar,zip'. A name with no dot yields the whole
                    // name as its extension.
                    string strExt=GetLastStr(fil_Up.PostedFile.FileName,".").ToLower();
                    if(Array.IndexOf(Type.Split(','),strExt)==-1)
                    {
                        lbl_Msg.Text="请上传"+Type+"类型的文件!";
                        return;
                    }
                }

                if(IsRandom==type_Ran.No)
                {
                    // When original names are kept, an upload is refused if a file of the same
                    // name already exists under Http.
                    if(System.IO.File.Exists(this.Page.Server.MapPath(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName))))
                    {
                        lbl_Msg.Text="该文件已经存在,请换个名字再上传!";
                        return;
                    }
                }
                else
                {
                    string strFileName=GetDataRandom();
                    strFileName=strFileName+"."+GetLastStr(fil_Up.PostedFile.FileName,".");
                    if(System.IO.File.Exists(this.Page.Server.MapPath(Http+strFileName)))
                    {
                        lbl_Msg.Text="该文件已经存在,请换个名字再上传!";
                        return;
                    }
                }

                if(Mode==type_Mode.One)
                {
                    if(IsRandom==type_Ran.No)
                    {
                        txt_View.Text=System.IO.Path.GetFileName(fil_Up.PostedFile.FileName);
                        // Text and Value hold the same path here, because the saved name equals
                        // the original.
                        ViewState["text"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                        ViewState["value"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                        fil_Up.PostedFile.SaveAs(this.Page.Server.MapPath(ViewState["value"].ToString()));
                        lbl_Msg.Text="文件上传成功!";
                        btn_Del.Enabled=true;
                        btn_Up.Enabled=false;
                    }
                    else if(IsRandom==type_Ran.Yes)
                    {
                        // The saved name is a new timestamp-plus-random string plus the original
                        // extension, while Text keeps the original name for display.
                        string strFileName=GetDataRandom();
                        strFileName = strFileName+"."+GetLastStr(fil_Up.PostedFile.FileName,".");
                        txt_View.Text=System.IO.Path.GetFileName(fil_Up.PostedFile.FileName);
                        ViewState["text"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                        ViewState["value"]=(Http+strFileName);
                        fil_Up.PostedFile.SaveAs(this.Page.Server.MapPath(ViewState["value"].ToString()));
                        lbl_Msg.Text="文件上传成功!";
                        btn_Del.Enabled=true;
                        btn_Up.Enabled=false;
                    }
                }
                else
                {
                    if(IsRandom==type_Ran.No)
                    {
                        // A null or empty Value starts a fresh list; otherwise the new entry is
                        // appended after a comma, keeping Text and Value entries in the same
                        // order.
                        if(ViewState["value"]==null)
                        {
                            ViewState["text"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                            ViewState["value"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                        }
                        else if(ViewState["value"].ToString()=="")
                        {
                            ViewState["text"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                            ViewState["value"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                        }
                        else
                        {
                            ViewState["text"]=(ViewState["text"].ToString()+","+Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                            ViewState["value"]=(ViewState["value"].ToString()+","+Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                        }
                        string strFile=this.Page.Server.MapPath(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                        fil_Up.PostedFile.SaveAs(strFile);
                        lbl_Msg.Text="文件上传成功!";
                        // The item's text and value are both the bare original name without Http,
                        // matching how CreateChildControls strips Http when it refills the list.
                        ListItem li_View=new ListItem();
                        li_View.Text=System.IO.Path.GetFileName(fil_Up.PostedFile.FileName);
                        li_View.Value=System.IO.Path.GetFileName(fil_Up.PostedFile.FileName);
                        ddl_View.Items.Add(li_View);
                        btn_Del.Enabled=true;
                    }
                    else if(IsRandom==type_Ran.Yes)
                    {
                        string strFileName=GetDataRandom();
                        strFileName=strFileName+"."+GetLastStr(fil_Up.PostedFile.FileName,".");
                        if(ViewState["value"]==null)
                        {
                            ViewState["text"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                            ViewState["value"]=(Http+strFileName);
                        }
                        else if(ViewState["value"].ToString()=="")
                        {
                            ViewState["text"]=(Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                            ViewState["value"]=(Http+strFileName);
                        }
                        else
                        {
                            ViewState["text"]=(ViewState["text"].ToString()+","+Http+System.IO.Path.GetFileName(fil_Up.PostedFile.FileName));
                            ViewState["value"]=(ViewState["value"].ToString()+","+Http+strFileName);
                        }

                        string strFile=this.Page.Server.MapPath(Http+strFileName);
                        fil_Up.PostedFile.SaveAs(strFile);
                        lbl_Msg.Text="文件上传成功!";
                        ListItem li_View=new ListItem();
                        // The item value is the random saved name without Http; btn_Del_Click
                        // prefixes it with Http again to find the file.
                        li_View.Value=strFileName;
                        li_View.Text=System.IO.Path.GetFileName(fil_Up.PostedFile.FileName);
                        ddl_View.Items.Add(li_View);
                        btn_Del.Enabled=true;
                    }

                }
            }
        }

        /// <summary>
        /// Removes the current file in single mode, or the selected drop-down entry in multi-file
        /// mode, from disk and from the Text and Value lists. Upload is re-enabled once nothing is
        /// left.
        /// </summary>
        protected void btn_Del_Click(Object sender, EventArgs e)
        {
            HtmlInputFile fil_Up=(HtmlInputFile)this.Controls[3];
            TextBox txt_View=(TextBox)this.Controls[7];
            DropDownList ddl_View=(DropDownList)this.Controls[8];
            Button btn_Del=(Button)this.Controls[10];
            Button btn_Up=(Button)this.Controls[5];
            Label lbl_Msg=(Label)this.Controls[12];

            if(this.Mode==type_Mode.One)
            {
                // Both branches reset the display and view state; the file itself is deleted only
                // when it still exists at the mapped Value path.
                if (System.IO.File.Exists(this.Page.Server.MapPath(Value)))
                {
                    System.IO.File.Delete(this.Page.Server.MapPath(Value));
                    txt_View.Text="";
                    btn_Del.Enabled=false;
                    btn_Up.Enabled=true;
                    ViewState["text"]="";
                    ViewState["value"]="";
                    lbl_Msg.Text="请上传文件!";
                }
                else
                {
                    txt_View.Text="";
                    btn_Del.Enabled=false;
                    btn_Up.Enabled=true;
                    ViewState["text"]="";
                    ViewState["value"]="";
                    lbl_Msg.Text="请上传文件!";
                }
            }
            else
            {
                // Nothing happens unless an item is selected and its file, Http plus the item
                // value, exists on disk.
                if(ddl_View.SelectedItem!=null&&System.IO.File.Exists(this.Page.Server.MapPath(Http+ddl_View.SelectedItem.Value)))
                {
                    string strValue;
                    string strText;
                    strValue=Http+ddl_View.SelectedItem.Value;
                    strText=Http+ddl_View.SelectedItem.Text;
                    // The entry is cut out of the comma-joined strings by Replace, taking the
                    // comma from whichever side has one. The first item with others after it
                    // removes 'entry,', later items remove ',entry', and a lone item removes just
                    // 'entry'. Example: deleting index 1 from 'downloads/a.txt,downloads/b.txt'
                    // removes ',downloads/b.txt', leaving 'downloads/a.txt'.
                    if(ddl_View.SelectedIndex==0)
                    {
                        if(ViewState["value"].ToString().IndexOf(",")==-1)
                        {
                            ViewState["text"]=ViewState["text"].ToString().Replace(strText,"");
                            ViewState["value"]=ViewState["value"].ToString().Replace(strValue,"");
                        }
                        else
                        {
                            ViewState["text"]=ViewState["text"].ToString().Replace(strText+",","");
                            ViewState["value"]=ViewState["value"].ToString().Replace(strValue+",","");
                        }
                    }
                    else
                    {
                        ViewState["text"]=ViewState["text"].ToString().Replace(","+strText,"");
                        ViewState["value"]=ViewState["value"].ToString().Replace(","+strValue,"");
                    }
                    // The item is also removed from the drop-down for this response, and the
                    // remaining count decides below whether upload is unlocked.
                    ddl_View.Items.RemoveAt(ddl_View.SelectedIndex);
                    if (System.IO.File.Exists(this.Page.Server.MapPath(strValue)))
                    {
                        System.IO.File.Delete(this.Page.Server.MapPath(strValue));
                    }

                    if(ddl_View.Items.Count==0)
                    {
                        btn_Del.Enabled=false;
                        btn_Up.Enabled=true;
                        lbl_Msg.Text="请上传文件!";
                    }
                }
            }

        }

        /// <summary>
        /// Returns the part before the first strSymbol, or the whole string when it is absent:
        /// 'a.b.c' with '.' gives 'a'.
        /// </summary>
        public string GetFirstStr(string strOriginal,string strSymbol)
        {
            int n=strOriginal.IndexOf(strSymbol);
            if(n!=-1)
            {
                strOriginal=strOriginal.Substring(0,n);
            }
            return strOriginal;
        }

        /// <summary>
        /// Returns the part after the last strSymbol. When it is absent LastIndexOf gives -1, so
        /// with a one-character symbol n is 0 and the whole string comes back: 'a.tar.gz' gives
        /// 'gz', and 'README' gives 'README'.
        /// </summary>
        public string GetLastStr(string strOriginal,string strSymbol)
        {
            int n=strOriginal.LastIndexOf(strSymbol)+strSymbol.Length;
            strOriginal=strOriginal.Substring(n);
            return strOriginal;
        }

        /// <summary>
        /// Cuts at the first strLast, then keeps what follows the last strFirst in that prefix:
        /// 'x[ab]y' with '[' and ']' gives 'ab'.
        /// </summary>
        public string GetTwoMiddleFirstStr(string strOriginal,string strFirst,string strLast)
        {
            strOriginal=GetFirstStr(strOriginal,strLast);
            strOriginal=GetLastStr(strOriginal,strFirst);
            return strOriginal;
        }

        /// <summary>
        /// Builds a name from DateTime.Now.ToString(), whose format follows the current culture,
        /// with ':', '-', ' ' and '/' removed. Random.Next(100000) then appends a number from 0 to
        /// 99999 without zero padding. Any other separators the culture uses stay in the result,
        /// and two calls in the same second differ only by the random suffix.
        /// </summary>
        public string GetDataRandom()
        {
            DateTime dt=DateTime.Now;
            string str=dt.ToString();
            str=str.Replace(":","");
            str=str.Replace("-","");
            str=str.Replace(" ","");
            str=str.Replace("/","");
            System.Random rnd=new System.Random();
            str=str+rnd.Next(100000);
            return str;
        }

        /// <summary>
        /// Turns a Color into an HTML color string. Colors made by Color.FromName from a hex string
        /// print as 'Color [#7EA2E2]', so the '#' test passes and Name is returned as is. Other
        /// colors such as Color.Red fall through and become '#FF0000', built from their R, G and B
        /// bytes in two-digit hex.
        /// </summary>
        public string GetRGB(System.Drawing.Color cl)
        {
            if(cl.ToString().IndexOf("#")!=-1)
            {
                return cl.Name;
            }
            else
            {
                return "#"+cl.R.ToString("X2")+cl.G.ToString("X2")+cl.B.ToString("X2");
            }
        }
    }
}
