/*
 * Renders a media element inside an ASP.NET web control. When Url ends in .swf it writes an object
 * element with param children and a nested embed; otherwise it writes a plain img. Every setting
 * is a plain field behind a get/set property and is read only in RenderContents, so all of them
 * must be assigned before the page renders. The output is always wrapped in a div with valign
 * middle, and with no Url that div is written empty. Each enum setting is written as its member
 * name, so the enum declarations at the end fix the exact text sent to the browser.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace ValriLix.Web.ImageOrFlashControl
{
    /// <summary>
    /// Derives from WebControl, so the div written in RenderContents sits inside the tag that the
    /// base class renders around it.
    /// </summary>
    public class ImageOrFlash : WebControl
    {
        /// <summary>
        /// The extension of this address alone picks Flash or image output, and the address passes
        /// through ResolveUrl, so an app-relative "~/" form works.
        /// </summary>
        private string _url;
        /// <summary>
        /// These enum defaults reach the page as member names: Swliveconnect "False", play "True",
        /// loop "True", quality "high" and menu "False".
        /// </summary>
        private FlashSwliveconnect _flashSwliveconnect = FlashSwliveconnect.False;
        private FlashPlay _flashPlay = FlashPlay.True;
        private FlashLoop _flashLoop = FlashLoop.True;
        private FlashQuality _flashQuality = FlashQuality.high;
        private FlashMenu _flashMenu = FlashMenu.False;
        private FlashScale _flashScale = FlashScale.Default;
        /// <summary>
        /// With no initializer, both alignment fields start at their 0 member, Default, which the
        /// render skips.
        /// </summary>
        private FlashAlign _flashAlign;
        private FlashSalign _flashSalign;
        private FlashWmode _flashWmode = FlashWmode.window;
        /// <summary>
        /// Written verbatim as the bgcolor param on every Flash render, and ToString is called on
        /// it unguarded, so it must stay non-null.
        /// </summary>
        private string _bgcolor = "#000000";
        /// <summary>
        /// The base param is written only when this is non-empty.
        /// </summary>
        private string _base;
        /// <summary>
        /// Written as a param on every Flash render, with ToString called on it, so it must also
        /// stay non-null.
        /// </summary>
        private string _pluginspage = "http://www.macromedia.com/go/getflashplayer";
        /// <summary>
        /// Each item is expected in name=value form. The property stores and returns the array
        /// itself, so later changes to the caller's array show up at render.
        /// </summary>
        private string[] _flashVariables;
        /// <summary>
        /// Codebase and classid go on the object element as attributes, not as params.
        /// </summary>
        private string _codebase = "http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0";
        private string _classid = "clsid:D27CDB6E-AE6D-11cf-96B8-444553540000";
        /// <summary>
        /// Pixel sizes. With 0, the default, or any negative value, the width or height attribute
        /// is left off every element that would take it.
        /// </summary>
        private int _width;
        private int _height;

        #region 属性
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        /// <summary>
        /// This int replaces the inherited Unit-typed Width for code that holds the control as this
        /// class, and the value goes out as a bare number with no unit.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        /// <summary>
        /// Like Width, this is written as a bare integer, and values at or below 0 are not written.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        public FlashSwliveconnect FlashSwliveconnect
        {
            get { return _flashSwliveconnect; }
            set { _flashSwliveconnect = value; }
        }
        public FlashPlay FlashPlay
        {
            get { return _flashPlay; }
            set { _flashPlay = value; }
        }
        public FlashLoop FlashLoop
        {
            get { return _flashLoop; }
            set { _flashLoop = value; }
        }
        public FlashQuality FlashQuality
        {
            get { return _flashQuality; }
            set { _flashQuality = value; }
        }
        public FlashMenu FlashMenu
        {
            get { return _flashMenu; }
            set { _flashMenu = value; }
        }
        public FlashScale FlashScale
        {
            get { return _flashScale; }
            set { _flashScale = value; }
        }
        public FlashAlign FlashAlign
        {
            get { return _flashAlign; }
            set { _flashAlign = value; }
        }
        public FlashSalign FlashSalign
        {
            get { return _flashSalign; }
            set { _flashSalign = value; }
        }
        public FlashWmode FlashWmode
        {
            get { return _flashWmode; }
            set { _flashWmode = value; }
        }
        public string Bgcolor
        {
            get { return _bgcolor; }
            set { _bgcolor = value; }
        }
        public string Base
        {
            get { return _base; }
            set { _base = value; }
        }
        public string Pluginspage
        {
            get { return _pluginspage; }
            set { _pluginspage = value; }
        }
        public string[] FlashVariables
        {
            get { return _flashVariables; }
            set { _flashVariables = value; }
        }
        public string Codebase
        {
            get { return _codebase; }
            set { _codebase = value; }
        }
        public string ClassId
        {
            get { return _classid; }
            set { _classid = value; }
        }
        #endregion

        /// <summary>
        /// Builds the markup in document order. Attributes queued with AddAttribute attach to the
        /// next RenderBeginTag, so each group of AddAttribute calls must stay directly before the
        /// tag it belongs to. Every RenderBeginTag has a matching RenderEndTag, which closes param,
        /// embed, object and div in reverse nesting order.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Queued for the div opened below, together with the optional width and height.
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            if (_width > 0)
                writer.AddAttribute(HtmlTextWriterAttribute.Width, _width.ToString());
            if (_height > 0)
                writer.AddAttribute(HtmlTextWriterAttribute.Height, _height.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // A null or empty Url skips both branches and leaves an empty div.
            if (!string.IsNullOrEmpty(_url))
            {
                // The test looks only at the extension and ignores case: "intro.SWF" takes the
                // Flash branch, while "photo.jpg" or a path with no extension takes the img
                // branch.
                if (Path.GetExtension(_url).ToLower() == ".swf")
                {
                    // Width and height are multiplied by 26.7 and rounded to int. For example, 10
                    // becomes 267 and 0 stays 0. The _cx and _cy params below receive these scaled
                    // values; the control keeps the ones set on it, which the embed uses.
                    int cx = Convert.ToInt32(26.7f * _width);
                    int cy = Convert.ToInt32(26.7f * _height);

                    // These attributes go on the object element, and the param elements that
                    // follow nest inside it until its end tag below.
                    writer.AddAttribute("classid", _classid);
                    writer.AddAttribute("codebase", _codebase);
                    writer.RenderBeginTag(HtmlTextWriterTag.Object);

                    // The movie param carries the resolved address, so "~/media/a.swf" becomes an
                    // application-rooted path.
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "movie");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, ResolveUrl(_url));
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    // A width of 0 gives cx 0, so this param is omitted. Each param is opened and
                    // closed at once, which produces an empty param element.
                    if (cx > 0)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, "_cx");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, cx.ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Param);
                        writer.RenderEndTag();
                    }
                    if (cy > 0)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, "_cy");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, cy.ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Param);
                        writer.RenderEndTag();
                    }
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "Swliveconnect");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashSwliveconnect.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "play");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashPlay.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "loop");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashLoop.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "menu");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashMenu.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    // Unlike align and salign, scale has no zero check, so the Default member is
                    // written out as the text "Default".
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "scale");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashScale.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    // Only members whose underlying value is above zero are written. The field
                    // defaults to the first member, Default, which is 0, so an unset alignment emits
                    // no param. The same rule applies to salign below.
                    if (_flashAlign > 0)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, "align");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashAlign.ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Param);
                        writer.RenderEndTag();
                    }
                    if (_flashSalign > 0)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, "salign");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashSalign.ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Param);
                        writer.RenderEndTag();
                    }
                    // After the alignment params, the rest are written every time except base and
                    // flashvars, which depend on their values.
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "quality");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashQuality.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "wmode");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _flashWmode.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    // Written as given with no check of its format, for example "#000000" by
                    // default.
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "bgcolor");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _bgcolor.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    if (!string.IsNullOrEmpty(_base))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, "base");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, _base.ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Param);
                        writer.RenderEndTag();
                    }

                    // The flashvars param joins the FlashVariables items, each one name=value pair,
                    // with "&", and is emitted only when the array holds items.
                    if (_flashVariables != null && _flashVariables.Length > 0)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, "flashvars");
                        writer.AddAttribute(HtmlTextWriterAttribute.Value, string.Join("&", _flashVariables));
                        writer.RenderBeginTag(HtmlTextWriterTag.Param);
                        writer.RenderEndTag();
                    }

                    // Pluginspage becomes a param of the object here and is not repeated on the
                    // embed.
                    writer.AddAttribute(HtmlTextWriterAttribute.Name, "pluginspage");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, _pluginspage.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Param);
                    writer.RenderEndTag();

                    // The embed element, for browsers that don't use the object, repeats the movie
                    // address, the size as the img has it and the quality, and declares the Flash
                    // MIME type.
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(_url));
                    // Follows the same zero-or-negative rule as the img branch and uses the
                    // unscaled values, not cx and cy.
                    if (_width > 0)
                        writer.AddAttribute(HtmlTextWriterAttribute.Width, _width.ToString());
                    if (_height > 0)
                        writer.AddAttribute(HtmlTextWriterAttribute.Height, _height.ToString());
                    // Quality is the only Flash setting repeated on the embed; none of the other
                    // params are.
                    writer.AddAttribute("quality", _flashQuality.ToString());
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "application/x-shockwave-flash");
                    writer.RenderBeginTag(HtmlTextWriterTag.Embed);
                    writer.RenderEndTag();

                    // Closes the object opened above. It comes after the embed so that the embed
                    // is nested inside the object.
                    writer.RenderEndTag();
                }
                else
                {
                    // In the image branch only width, height and src are written, and every Flash
                    // setting is ignored.
                    if (_width > 0)
                        writer.AddAttribute(HtmlTextWriterAttribute.Width, _width.ToString());
                    if (_height > 0)
                        writer.AddAttribute(HtmlTextWriterAttribute.Height, _height.ToString());
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(_url));
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
            }
            // Closes the div, whichever branch ran.
            writer.RenderEndTag();
        }
    }

    #region 枚举
    /// <summary>
    /// Members are written by name, so their capitalization reaches the page as is: "True" or
    /// "False".
    /// </summary>
    public enum FlashSwliveconnect
    {
        True, False
    }
    public enum FlashPlay
    {
        True, False
    }
    public enum FlashLoop
    {
        True, False
    }
    /// <summary>
    /// The names are lower case so that ToString yields the param text directly. The control
    /// defaults to high, not to the 0 member low.
    /// </summary>
    public enum FlashQuality
    {
        low, autolow, autohigh, medium, high, best
    }
    public enum FlashMenu
    {
        True, False
    }
    /// <summary>
    /// The Default member is sent as the literal text "Default".
    /// </summary>
    public enum FlashScale
    {
        Default, NoBorder, Exactfit
    }
    /// <summary>
    /// When these enums are used in the alignment checks above, member Default has value 0 and is
    /// never emitted, leaving the alignment to the player. Order matters because the checks compare
    /// the underlying numbers.
    /// </summary>
    public enum FlashAlign
    {
        Default, l, r, t, b
    }
    /// <summary>
    /// Follows the same skip rule as FlashAlign: only the non-zero members, from l to br, are
    /// written.
    /// </summary>
    public enum FlashSalign
    {
        Default, l, r, t, b, tl, tr, bl, br
    }
    /// <summary>
    /// The control's default is window, the 0 member.
    /// </summary>
    public enum FlashWmode
    {
        window, opaque, transparent
    }
    #endregion
}
