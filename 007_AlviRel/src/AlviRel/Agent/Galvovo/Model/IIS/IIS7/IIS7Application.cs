namespace AlviRel.Agent.Galvovo.Model.IIS.IIS7 {
    using Microsoft.Web.Administration;
    using System;
    using System.Collections.Generic;
    using Infrastructure.Common.Logging;

    /// <summary>
    ///     Class that represents an IIS Application
    /// </summary>
    internal class IIS7Application : IIISSiteChild, IComparable {
        /// <summary>
        /// Shared by every instance, so log output from all IIS7 applications carries the same
        /// category.
        /// </summary>
        private static readonly Logger logger = new Logger("AlviRel.Galvovo.IIS", "IIS7Application");
        private readonly Application application;

        /// <summary>
        ///     Constructor for the IIS7Application
        /// </summary>
        /// <param name="application">The underlying Microsoft.Web.Administration.Application</param>
        public IIS7Application(Application application) {
            this.application = application;
            // Must be created before BuildChildren runs, because the constructor fills it straight
            // away.
            Children = new List<IIISSiteChild>();
            BuildChildren();
        }

        #region IIISSiteChild Members

        /// <summary>
        ///     Gets the list of Children this application has.
        /// </summary>
        public List<IIISSiteChild> Children { get; set; }

        /// <summary>
        ///     Gets the name of the object, which we use as the path for an IIS7 application.
        /// </summary>
        public string Path => application.Path;

        /// <summary>
        ///     Gets the path of this web site's content on disk.
        /// </summary>
        public string PhysicalPath {
            get {
                VirtualDirectory virtDir = null;
                // Falls back to the first virtual directory when none has the root path "/", and
                // to an empty string when there are none at all.
                if (application.VirtualDirectories != null && application.VirtualDirectories.Count > 0) {
                    virtDir = application.VirtualDirectories[0];
                    foreach (VirtualDirectory vDir in application.VirtualDirectories) {
                        // is the path root? (we should only have zero or one root's)
                        if (vDir.Path == "/") {
                            virtDir = vDir;
                            break;
                        }
                    }
                }

                if (virtDir == null) {
                    return string.Empty;
                }
                // A null physical path becomes empty rather than throwing, so sub-folder scanning
                // sees an empty path.
                return System.Environment.ExpandEnvironmentVariables(virtDir.PhysicalPath ?? string.Empty);
            }
        }

        /// <summary>
        ///     Gets an array of this site's children.
        /// </summary>
        /// <returns></returns>
        public IIISSiteChild[] GetChildren() {
            // For IIS Applications, all children recursively live under the first level (virtual directories don't have children)
            return Children.ToArray();
        }

        /// <summary>
        ///     Searches within instance fields for a specific child.
        /// </summary>
        /// <param name="child">The IIISSiteChild that we are looking for</param>
        /// <returns>True if this instance contains the child IIISSiteChild</returns>
        public bool FindChild(IIISSiteChild child) {
            return IISHelper.FindChild(PhysicalPath, child, Children);
        }
        #endregion

        /// <summary>
        ///     Breadth First Search to build up a list of the app's children.
        /// </summary>
        public void BuildChildren() {
            try {
                // Disk sub-folders go in first, so the duplicate check below can skip a virtual
                // directory already covered by a folder.
                IISHelper.AddSubFolders(PhysicalPath, Children);
                foreach (VirtualDirectory vDir in application.VirtualDirectories) {
                    try {
                        // The root virtual directory is the application's own content, which
                        // PhysicalPath already uses, so it is never added as a child.
                        if (vDir.Path != "/") {
                            var child = new IIS7VirtualDir(vDir);
                            // EnableFullDepthIIScan forces the child in even when it duplicates
                            // one already found.
                            if (!IISHelper.FindChild(PhysicalPath, child, Children) ||
                                IISHelper.EnableFullDepthIIScan) {
                                Children.Add(child);
                                // Sorting by Path after every add keeps Children ordered for
                                // anyone reading them during the build.
                                Children.Sort();
                            }
                        }
                    } catch (Exception e) {
                        // One bad virtual directory is logged and skipped, so the rest still get
                        // added.
                        logger.LogException(e);
                    }
                }
            } catch (Exception e) {
                logger.LogException(e);
            }
        }

        /// <summary>
        ///     Adds an IIS7Application to the app's Children, as long as that app doesn't
        ///     contain that same app as a Child.
        /// </summary>
        /// <param name="app">Another IIS7Application</param>
        public void AddApplication(IIS7Application app) {
            // Same duplicate rule as BuildChildren: skip if already present unless full-depth
            // scanning is on.
            if (!IISHelper.FindChild(PhysicalPath, app, Children) || IISHelper.EnableFullDepthIIScan) {
                Children.Add(app);
            }

            // Runs even when nothing was added; CompareTo casts to IIISSiteChild, so a child of
            // another type throws here.
            Children.Sort();
        }

        /// <summary>
        ///     Compares this IIS7Application to another object.
        /// </summary>
        /// <param name="obj">The object to compare to</param>
        /// <returns>The results of the path comparison</returns>
        public int CompareTo(object obj) {
            var child = (IIISSiteChild)obj;
            // Ordinal order is not used; string.Compare is culture-sensitive, so sort order can
            // vary with the machine's culture.
            return string.Compare(Path, child.Path);
        }
    }
}
