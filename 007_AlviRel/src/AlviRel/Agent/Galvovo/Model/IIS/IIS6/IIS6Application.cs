namespace AlviRel.Agent.Galvovo.Model.IIS.IIS6
{
    using Infrastructure.Common.Logging;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.DirectoryServices;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Class that represents the IIS Application structure in the IIS6 Model
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "This object needs to be a 2D Array.")]
    internal class IIS6Application : IIISSiteChild, IComparable
    {
        /// <summary>
        /// Metabase paths under a site start with /ROOT; stripping it turns "/ROOT/app" into
        /// "/app".
        /// </summary>
        private const string Prefix = "/ROOT";

        private const string DefaultPath = "/";

        private static Logger _logger;

        /// <summary>
        /// Gets the Logger
        /// </summary>
        private static Logger Logger
        {
            // Created on first use rather than at type load.
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "IIS")); }
        }

        /// <summary>
        /// Initializes a new instance of the IIS6Application class.
        /// </summary>
        /// <param name="path">Path that points to this instance of an IIS6 Application</param>
        /// <param name="physicalPath">Physical file location of this IIS6 Application</param>
        /// <param name="pathtoUse">Path to use when constructing an IIS6 Application</param>
        /// <param name="parentPath">Path to the IIS6 Web Site Parent when BFS'ing down the model</param>
        /// <param name="parentVirtPath">Path to the IIS6 parent Application when BFS'ing down the model</param>
        public IIS6Application(string path, string physicalPath, string pathtoUse, string parentPath, string parentVirtPath)
        {
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_IIS6ApplicationConstructorStarting", path, physicalPath, pathtoUse, parentPath, parentVirtPath);
            // since ROOT is the top most element in the tree, we need to trim off the first element and set the path
            if (!string.IsNullOrEmpty(path) && path.ToUpper().StartsWith(Prefix))
            {
                // For a path of exactly "/ROOT" this leaves an empty string, which the next check
                // turns into "/".
                path = path.Substring(Prefix.Length);
            }

            if (string.IsNullOrEmpty(path) || path.Length == 0)
            {
                path = DefaultPath;
            }

            this.Path = path;
            this.PhysicalPath = physicalPath;
            this.ParentPath = parentPath;
            this.ParentVirtPath = parentVirtPath;
            this.PathtoUse = pathtoUse;
            // Children must exist before BuildChildren, which is called at the end of this
            // constructor.
            this.Children = new List<IIISSiteChild>();

            // Each child constructor calls BuildChildren in turn, so the whole metabase tree below
            // this node is read recursively during construction.
            this.BuildChildren();
            Logger.LogDebug(LoggingResources.IIS6Application_IIS6ApplicationConstructorCompleted, Children.Count.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets a list of the children this instance contains.
        /// </summary>
        public List<IIISSiteChild> Children { get; set; }

        /// <summary>
        /// Gets the path to this instance.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets the physical path to this instance's content.
        /// </summary>
        public string PhysicalPath { get; private set; }

        /// <summary>
        /// Gets or sets the ParentPath to this instance.
        /// </summary>
        public string ParentPath { get; set; }

        /// <summary>
        /// Gets or sets the ParentVirtPath to this instance.
        /// </summary>
        public string ParentVirtPath { get; set; }

        /// <summary>
        /// Gets or sets the PathtoUse for this instance.
        /// </summary>
        public string PathtoUse { get; set; }
        
        /// <summary>
        /// Gets an array containing the children of the IIISSiteChild.
        /// </summary>
        /// <returns>An array containing the children.</returns>
        public IIISSiteChild[] GetChildren()
        {
            // neither an IIS6Application nor an IIS6Virtual Dir has children in IIS6.
            return null;
        }

        /// <summary>
        /// Looks to see if the child is contained within the IIISSiteChild
        /// </summary>
        /// <param name="child">The IIISSiteChild to find</param>
        /// <returns>True if found, false if otherwise</returns>
        public bool FindChild(IIISSiteChild child)
        {
            return IISHelper.FindChild(this.PhysicalPath, child, this.Children);
        }

        /// <summary>
        /// Adds an IIS6Application to this instance's list of children.
        /// </summary>
        /// <param name="app">The IIS6Application to add</param>
        public void AddApplication(IIS6Application app)
        {
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_AddApplicationStarting", this.PhysicalPath, app.Path, app.PhysicalPath);
            if (!IISHelper.FindChild(this.PhysicalPath, app, this.Children) || IISHelper.EnableFullDepthIIScan)
            {
                Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_AddApplicationSucceeded");
                this.Children.Add(app);
            }

            // Sorts even when the child was rejected as a duplicate.
            this.Children.Sort();
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_AddApplicationCompleted");
        }
        /// <summary>
        ///     CompareTo implements the IComparable interface and allows us to sort this instance
        ///     in relation to another one passed in.
        /// </summary>
        /// <param name="obj">An IIS6Application object</param>
        /// <returns>The result of the string comparison</returns>
        public int CompareTo(object obj)
        {
            var child = (IIISSiteChild)obj;
            return string.Compare(Path, child.Path);
        }

        /// <summary>
        /// Traverses down a directory tree (via a queue), adding directory entries as required
        /// that are marked as IIS6 applications only
        /// </summary>
        public void BuildChildren()
        {
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_BuildChildrenStarted");
            // Disk folders are added before metabase entries, so metabase entries for the same
            // folder are caught by the duplicate check.
            IISHelper.AddSubFolders(this.PhysicalPath, this.Children);
            // PathtoUse is an ADSI path; the entry and its children are read through
            // System.DirectoryServices.
            var folderEntry = new DirectoryEntry(this.PathtoUse);

            foreach (DirectoryEntry iisChild in folderEntry.Children)
            {
                IIS6Application child = null;

                // An IIsWebVirtualDir carries its own Path property, which becomes both the
                // physical path and the parent path for its subtree.
                if (iisChild.SchemaClassName.Equals("IIsWebVirtualDir"))
                {
                    Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_BuildChildrenCreatingIIsWebVirtualDirBasedApplication");
                    // this is an IISApplication
                    child = new IIS6Application(ParentVirtPath + "/" + iisChild.Name,
                                                iisChild.Properties["Path"].Value.ToString(),
                                                iisChild.Path,
                                                iisChild.Properties["Path"].Value.ToString(),
                                                ParentVirtPath + "/" + iisChild.Name);
                }
                else if (iisChild.SchemaClassName.Equals("IIsWebDirectory"))
                {
                    Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_BuildChildrenCreatingIIsWebDirectory_Application");
                    // this is not an IISApplication, it's a virtual dir (for IIS6)
                    child = new IIS6Application(ParentVirtPath + "/" + iisChild.Name,
                                                ParentPath + "\\" + iisChild.Name,
                                                iisChild.Path,
                                                ParentPath + "\\" + iisChild.Name,
                                                ParentVirtPath + "/" + iisChild.Name);
                }
                else
                {
                    // Entries of any other schema class are logged and left out.
                    Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_BuildChildrenDismissedChild", iisChild.Name, iisChild.SchemaClassName, iisChild.Path);
                }

                if (child != null)
                {
                    AddApplication(child);
                }
            }
            Logger.LogDebug(LoggingResources.ResourceManager, "IIS6Application_BuildChildrenCompleted", Children.Count.ToString(CultureInfo.InvariantCulture));
        }
    }
}
