// Part of the profiler host example (stand-in for the native profiler): an ASP.NET page whose EUM
// placeholders the rewritten page method fills, rendered in process with Mono's System.Web.
using System.IO;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// The page /store/products/list twice, the second time once its BT is registered (15 s);
        /// returns both pages as sent.
        /// </summary>
        internal static object EumPages()
        {
            string first = EumPage();
            Thread.Sleep(15000);
            return first + "\n" + EumPage();
        }

        /// <summary>
        /// An ASP.NET request ("ASP.NET") whose handler runs the page method under "EUMCPH" (the
        /// page adds its script controls to the placeholders AlviRel_JS_HEADER and
        /// AlviRel_JS_FOOTER) and renders the page into the response.
        /// </summary>
        private static string EumPage()
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("list.aspx", "http://localhost:8080/store/products/list", ""), new HttpResponse(output));
            context.Response.ContentType = "text/html";
            var page = new Page();
            page.Controls.Add(new LiteralControl("<html><head><title>Products</title>"));
            page.Controls.Add(new PlaceHolder { ID = "AlviRel_JS_HEADER" });
            page.Controls.Add(new LiteralControl("</head><body><p>3 products</p>"));
            page.Controls.Add(new PlaceHolder { ID = "AlviRel_JS_FOOTER" });
            page.Controls.Add(new LiteralControl("</body></html>"));
            RunAspNetHandler(context, new PageHandler(page));
            return output.ToString();
        }

        private sealed class PageHandler : IHttpHandler
        {
            private readonly Page _page;

            public PageHandler(Page page)
            {
                _page = page;
            }

            public bool IsReusable => false;

            public void ProcessRequest(HttpContext context)
            {
                Program.Call(new[] { "EUMCPH" }, _page, "System.Web.UI.Page", "SaveViewState", new object[0], () => null);
                var writer = new HtmlTextWriter(context.Response.Output);
                _page.RenderControl(writer);
                writer.Flush();
            }
        }
    }
}
