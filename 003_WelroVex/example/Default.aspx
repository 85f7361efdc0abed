<%@ Page Language="C#" %>
<script runat="server">
    // One of each control: the pager over the numbers 1..95, the rich text box (with a first text) and the upload box.
    void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack) { ShowNumbers(); editor.Text = "First"; }
    }

    void pager_PageChanged(object sender, WelroVex.PageChangedEventArgs e)
    {
        pager.CurrentPageIndex = e.NewPageIndex;
        ShowNumbers();
    }

    void ShowNumbers()
    {
        var s = new System.Text.StringBuilder();
        for (int i = (pager.CurrentPageIndex - 1) * pager.PageSize + 1; i <= Math.Min(pager.CurrentPageIndex * pager.PageSize, pager.RecordCount); i++)
            s.Append(i).Append(' ');
        numbers.Text = s.ToString().Trim();
    }

    // After the upload box's own events, so it shows what they left.
    void Page_PreRender(object sender, EventArgs e)
    {
        richText.Text = Server.HtmlEncode(editor.Text);
        uploadText.Text = upload.Text;
        uploadValue.Text = upload.Value;
    }
</script>
<html>
<head><title>WelroVex controls</title></head>
<body>
<form id="form1" runat="server">
  <h3>AspNetPager</h3>
  <asp:Label ID="numbers" runat="server" />
  <wv:AspNetPager ID="pager" runat="server" RecordCount="95" PageSize="10" OnPageChanged="pager_PageChanged" />
  <h3>RichTextBox</h3>
  <wv:RichTextBox ID="editor" runat="server" />
  <h3>UpFile</h3>
  <wv:UpFile ID="upload" runat="server" Mode="More" IsRandom="Yes" Size="1000" Type="txt" />
  <p><asp:Button ID="show" runat="server" Text="Show" /></p>
  <p>Text: <asp:Label ID="richText" runat="server" /></p>
  <p>Upload Text: <asp:Label ID="uploadText" runat="server" /> Value: <asp:Label ID="uploadValue" runat="server" /></p>
</form>
</body>
</html>
