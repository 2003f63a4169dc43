<%@ Page Language="C#" %>
<%@ Register Assembly="ImageOrFlash" Namespace="ValriLix.Web.ImageOrFlashControl" TagPrefix="vl" %>
<script runat="server">
    // Width and Height are set here: under Mono's page compiler they don't reach the int properties from markup.
    void Page_Load(object sender, EventArgs e)
    {
        Picture.Width = 120;
        Picture.Height = 60;
        Movie.Width = 10;
        Movie.Height = 5;
        Movie.FlashVariables = new string[] { "lang=en", "autostart=1" };
    }
</script>
<vl:ImageOrFlash ID="Picture" runat="server" Url="~/images/a.png" />
<vl:ImageOrFlash ID="Movie" runat="server" Url="~/movies/intro.SWF" FlashLoop="False" FlashQuality="best" FlashAlign="t" FlashWmode="transparent" Bgcolor="#ffffff" />
<vl:ImageOrFlash ID="Empty" runat="server" />
