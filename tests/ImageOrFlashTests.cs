/*
 * Renders the ImageOrFlash control through a real ASP.NET runtime and checks the HTML it produces.
 * Application builds a temporary site whose bin/ holds the control's and Host's assemblies, then
 * starts Host there. Each test writes a one-control .aspx page carrying its own attributes and
 * Page_Load code, and renders it through Host. xUnit shares one Application across the test class,
 * so every test uses a different page name to avoid overwriting another's page.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ValriLix.Web.ImageOrFlashControl.Example;
using Xunit;

namespace ValriLix.Web.ImageOrFlashControl.Tests
{
    /// <summary>
    /// A temporary ASP.NET application at "/" whose bin/ holds the built assemblies; each test
    /// writes its own page into it and reads the HTML the page renders.
    /// </summary>
    public class Application : IDisposable
    {
        /// <summary>
        /// A GUID-named folder keeps concurrent or leftover runs from sharing a site.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Host _host;

        public Application()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "bin"));
            // Both assemblies go into bin: the page's Register directive loads ImageOrFlash from
            // there, and the new application domain resolves Host from there.
            foreach (Type type in new[] { typeof(ImageOrFlash), typeof(Host) })
                File.Copy(type.Assembly.Location, Path.Combine(_folder, "bin", Path.GetFileName(type.Assembly.Location)));
            // This must run after the copies, because CreateApplicationHost instantiates Host
            // inside the new domain from bin.
            _host = Host.Create(_folder);
        }

        /// <summary>Renders one ImageOrFlash with the given markup attributes and Page_Load code.</summary>
        public string Render(string page, string attributes, string load)
        {
            // Attributes and load are pasted in verbatim, so callers pass ready markup and C#. For
            // example, attributes Url="a.swf" gives the tag vl:ImageOrFlash ID="Control"
            // runat="server" Url="a.swf".
            File.WriteAllText(Path.Combine(_folder, page + ".aspx"),
                "<%@ Page Language=\"C#\" %>\n" +
                "<%@ Register Assembly=\"ImageOrFlash\" Namespace=\"ValriLix.Web.ImageOrFlashControl\" TagPrefix=\"vl\" %>\n" +
                "<script runat=\"server\">void Page_Load(object sender, EventArgs e) { " + load + " }</script>\n" +
                "<vl:ImageOrFlash ID=\"Control\" runat=\"server\" " + attributes + " />");
            // The page name doubles as the virtual path relative to the "/" application.
            return _host.Render(page + ".aspx");
        }

        public void Dispose()
        {
            // A recursive delete removes bin and every page the tests wrote.
            Directory.Delete(_folder, true);
        }
    }

    /// <summary>
    /// The fixture is created once before the first test and disposed after the last one.
    /// </summary>
    public class ImageOrFlashTests : IClassFixture<Application>
    {
        private readonly Application _application;

        public ImageOrFlashTests(Application application)
        {
            _application = application;
        }

        private static string Params(string html)
        {
            // Turns each param tag into name=value, in document order, so assertions also pin the
            // order. For example, name="play" value="False" becomes play=False.
            return string.Join(" ", Regex.Matches(html, "<param name=\"([^\"]*)\" value=\"([^\"]*)\"")
                .Cast<Match>().Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value));
        }

        [Fact]
        public void ImageUrlRendersImgWithResolvedSrcAndSizes()
        {
            // Width and Height are set in code, because these pages set sizes only from Page_Load.
            string html = _application.Render("Image", "Url=\"~/images/a.png\"", "Control.Width = 120; Control.Height = 60;");

            Assert.Contains("<div valign=\"middle\" width=\"120\" height=\"60\">", html);
            Assert.Contains("<img width=\"120\" height=\"60\" src=\"/images/a.png\" />", html);
            Assert.DoesNotContain("<object", html);
        }

        [Fact]
        public void SwfUrlRendersObjectWithParamsAndEmbed()
        {
            string html = _application.Render("Movie", "Url=\"~/movies/a.swf\" FlashPlay=\"False\" FlashAlign=\"t\" FlashWmode=\"opaque\"",
                "Control.Width = 10; Control.Height = 5;");

            Assert.Contains("<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\">", html);
            // The expected string fixes every param and its position, including the values of
            // FlashPlay, FlashAlign and FlashWmode.
            Assert.Equal("movie=/movies/a.swf _cx=267 _cy=134 Swliveconnect=False play=False loop=True menu=False scale=Default align=t"
                + " quality=high wmode=opaque bgcolor=#000000 pluginspage=http://www.macromedia.com/go/getflashplayer", Params(html));
            Assert.Contains("<embed src=\"/movies/a.swf\" width=\"10\" height=\"5\" quality=\"high\" type=\"application/x-shockwave-flash\" />", html);
            Assert.DoesNotContain("<img", html);
        }

        [Fact]
        public void NoUrlRendersEmptyDiv()
        {
            string html = _application.Render("Empty", "", "");

            // With no Url the div holds only whitespace.
            Assert.Matches("<div valign=\"middle\">\\s*</div>", html);
        }

        [Fact]
        public void SizesOfZeroAreLeftOutAndUpperCaseSwfIsFlash()
        {
            string image = _application.Render("ImageWithoutSize", "Url=\"a.png\"", "");
            // A relative Url renders as /a.SWF, since the site is rooted at "/".
            string movie = _application.Render("MovieWithoutSize", "Url=\"a.SWF\"", "");

            Assert.DoesNotContain("width", image);
            Assert.DoesNotContain("height", image);
            Assert.Contains("<object", movie);
            Assert.StartsWith("movie=/a.SWF Swliveconnect=False", Params(movie));
        }

        [Fact]
        public void AlignLeftSalignAndBaseAreWritten()
        {
            string html = _application.Render("MovieWithBase", "Url=\"a.swf\" FlashAlign=\"l\" FlashSalign=\"br\" Base=\"/movies/\"", "");

            // Base shows up between bgcolor and pluginspage only when it is set.
            Assert.Contains("align=l salign=br quality=high wmode=window bgcolor=#000000 base=/movies/ pluginspage=", Params(html));
        }

        [Fact]
        public void FlashVariablesAreJoinedIntoOneFlashvarsParam()
        {
            string html = _application.Render("MovieWithVariables", "Url=\"a.swf\"", "Control.FlashVariables = new string[] { \"a=1\", \"b=2\" };");

            // The variables are joined with & and HTML-encoded as &amp; in the value.
            Assert.Contains("<param name=\"flashvars\" value=\"a=1&amp;b=2\">", html);
        }
    }
}
