/*
 * ASP.NET module that appends the stored EUM footer script to page responses at the end of each
 * request. Init subscribes to EndRequest. The handler writes only when the response content type
 * is exactly "text/html", the status is 200, the request is not AJAX and EUMUtils.getScriptSuffix
 * returns text. Any exception in the handler is logged at debug level and not rethrown.
 */
using System;
using System.Security.Permissions;

using System.Web;
using System.Reflection;
using AlviRel.Log;

using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.kernel;

namespace AlviRel.Agent.EUMUtil
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public class HttpModule : IHttpModule
    {
        const string LogContextHttpModule = "EUM HttpModule";
        static readonly LazyLogger Log = new LazyLogger($"com.alvirel.eum. {LogContextHttpModule}");


        private HttpApplication app;
        const string ContentTypeHtml = "text/html";

        #region IHttpModule Members

        [Obfuscation(Exclude = true)]
        public void Dispose()
        {
            app = null;
        }

        [Obfuscation(Exclude = true)]
        public void Init(HttpApplication context)
        {
            // A null application yields no subscription, so the module then does nothing.
            if (context == null)
            {
                return;
            }

            try
            {
                app = context;
                app.EndRequest += context_EndRequest;
            }
            catch (Exception e)
            {
                Log.Warn(e, "Init exception");
            }
        }

        private void context_EndRequest(object sender, EventArgs e)
        {
                         // The content type comparison is exact and case-sensitive, so a type
                         // string carrying extra text does not match.
                         try
                {
                    //check content type
                    if (HttpContext.Current.Response.ContentType == ContentTypeHtml && HttpContext.Current.Response.StatusCode == 200 && !AlviRel.Agent.EUMUtil.EUMUtils.IsAjaxRequest(HttpContext.Current.Request))
                    {
                        string scriptSuffix = EUMUtil.EUMUtils.getScriptSuffix();
                        // A null or empty suffix means no footer was stored for this request, so
                        // nothing is written.
                        if (!string.IsNullOrEmpty(scriptSuffix))
                        {
                            Log.Debug($"IHttpModule::endrequest {scriptSuffix}");
                            WriteToResponse(scriptSuffix);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Swallowing the exception lets the request complete even when footer
                    // injection fails.
                    Log.Debug(exp, "EndRequest exception");
                }

        }


        static void WriteToResponse(Object response)
        {

            // Response.Write with an object writes that object's string form at the current end of
            // the output.
            HttpContext.Current.Response.Write(response);

        }

        #endregion
    }
}

// end of file
