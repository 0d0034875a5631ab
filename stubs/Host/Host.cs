// Stand-in for the maker's host program, doing its part and no more: an HttpListener on 127.0.0.1 (port:
// the first argument) that serves /UID02813A.aspx by calling a new UID02813AUI for each request, on the
// SQLite file that IXLELIN_DB names. 代用品：主程式。
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.UI;
using Ixlelin.UserPanel;

namespace Ixlelin.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Serving http://127.0.0.1:" + args[0] + "/UID02813A.aspx on " + Environment.GetEnvironmentVariable("IXLELIN_DB"));
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    if (context.Request.Url.AbsolutePath != "/UID02813A.aspx")
                    {
                        context.Response.StatusCode = 404;
                    }
                    else
                    {
                        string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                        string query = context.Request.Url.Query.TrimStart('?');
                        byte[] page = Encoding.UTF8.GetBytes(Page(context.Request.Url.ToString(), query + (query != "" && form != "" ? "&" : "") + form));
                        context.Response.ContentType = "text/html; charset=utf-8";
                        context.Response.OutputStream.Write(page, 0, page.Length);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        /// <summary>One request: its query and posted form as one urlencoded text; gives the page.</summary>
        public static string Page(string url, string values)
        {
            StringWriter page = new StringWriter();
            HttpContext.Current = new HttpContext(new HttpRequest("UID02813A.aspx", url, values), new HttpResponse(page));
            UID02813AUI screen = new UID02813AUI();
            screen.OnInit(HttpContext.Current);
            screen.Process();
            screen.Render(new HtmlTextWriter(page));
            return page.ToString();
        }
    }
}
