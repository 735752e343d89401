using System;
using AlviRel.Infrastructure.Common.Logging;

namespace AlviRel.Agent.Galvovo.Model.IIS.IIS7 {
    using Microsoft.Web.Administration;

    /// <summary>
    ///     Class that represents an IIS7 Web Site
    /// </summary>
    internal class IIS7Site : IISSite {
        /// <summary>
        ///     Constructor for the IIS7Site
        /// </summary>
        /// <param name="site">The actual Site as defined by Microsoft.Web.Administration</param>
        public IIS7Site(Site site) {
            Name = site.Name;
            Applications = RetrieveApplications(site);
        }

        private static IIISSiteChild[] RetrieveApplications(Site site) {
            IIISSiteChild[] applications;

            try {
                // Applications[0] is treated as the site root; a site with no applications throws
                // here and ends up with an empty list.
                var app = new IIS7Application(site.Applications[0]);

                // This loop includes Applications[0] again, so the root wraps a second copy of
                // itself unless FindChild rejects it.
                foreach (var webApp in site.Applications) {
                    app.AddApplication(new IIS7Application(webApp));
                }

                //trim off the top level application (which doesn't currently make sense to us)
                applications = app.Children.ToArray();
            } catch (Exception e) {
                // Any failure leaves the site with no applications rather than stopping the
                // listing of other sites.
                Logger.LogException(e);
                applications = new IIISSiteChild[0];
            }

            return applications;
        }
    }
}
