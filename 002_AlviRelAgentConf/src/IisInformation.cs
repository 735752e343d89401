/*
 * Exposes IIS and ASP.NET hosting details as static properties that read from HostingEnvironment
 * or from the current HTTP request. Each read is wrapped so that any exception yields null instead
 * of propagating. Callers can therefore probe these values from code that may run outside a web
 * request or a hosted application.
 */
using System;
using System.Web;
using System.Web.Hosting;

namespace AlviRel.Agent.Conf
{
	public class IisInformation
	{
        public static string SiteName
        {
            get
            {
                try
                {
                    return HostingEnvironment.SiteName;
                }
                catch (Exception) { }
                return null;
            }
        }

        public static string PortNumber
        {
            get
            {
                try
                {
                    // Outside a request HttpContext.Current is null, so this dereference throws
                    // and the catch turns it into null. The port comes back as the server
                    // variable's string, not as a number.
                    return HttpContext.Current.Request.ServerVariables["SERVER_PORT"];
                }
                catch (Exception) { }
                return null;
            }
        }

        public static string HostingEnvironmentApplicationId
        {
          get
          {
                try
                {
                    return HostingEnvironment.ApplicationID;
                }
                catch (Exception) { }
                return null;
          }
        }

        public static string HostingEnvironmentApplicationPhysicalPath
        {
          get
          {
                try
                {
                    return HostingEnvironment.ApplicationPhysicalPath;
                }
                catch (Exception) { }
                return null;
          }
        }

        public static String HostingEnvironmentApplicationVirtualPath
        {
          get
          {
                try
                {
                    return HostingEnvironment.ApplicationVirtualPath;
                }
                catch (Exception) { }
                return null;
          }
        }

        public static String IisApplicationName
        {
          get
          {
                try
                {
                    // Depends on a current request just as PortNumber does: with no request the
                    // result is null.
                    return HttpContext.Current.Request.ApplicationPath;
                }
                catch (Exception) { }
                return null;
          }
        }

        /// <summary>
        /// W3WP prefix used with HttpSiteID to calc IIS GUID (Site ID)
        /// </summary>
        public static readonly string W3WpAppDomainPrefix = "iis:";
    }
}
