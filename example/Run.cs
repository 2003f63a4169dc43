using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace ValriLix.Web.ImageOrFlashControl.Example
{
    /// <summary>
    /// Does the web server's part for one request: hosts the application folder at "/" and
    /// returns the HTML that the page renders.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public static Host Create(string folder)
        {
            return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Path.GetFullPath(folder));
        }

        public string Render(string page)
        {
            StringWriter output = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", output));
            return output.ToString();
        }

        static void Main()
        {
            Console.WriteLine(Create(".").Render("Default.aspx"));
        }
    }
}
