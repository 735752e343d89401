using System;
using System.Collections.Generic;
using Microsoft.Web.Administration;

namespace AlviRel.Agent.Galvovo.Model.IIS.IIS7 {
    /// <summary>
    ///     Class that represents an IIS VirtualDirectory
    /// </summary>
    internal class IIS7VirtualDir : IIISSiteChild, IComparable {
        private readonly VirtualDirectory virtualDirectory;

        /// <summary>
        ///     Constructor that represents an IIS VirtualDirectory Model Element
        /// </summary>
        /// <param name="dir">A VirtualDirectory object to wrap</param>
        public IIS7VirtualDir(VirtualDirectory dir) {
            virtualDirectory = dir;
            Children = new List<IIISSiteChild>();
            // Unlike IIS7Application, a virtual directory only lists disk sub-folders; nested
            // virtual directories are not looked up.
            IISHelper.AddSubFolders(PhysicalPath, Children);
        }

        #region IIISSiteChild Members

        /// <summary>
        ///     Gets the list of Children this application has.
        /// </summary>
        public List<IIISSiteChild> Children { get; set; }

        /// <summary>
        ///     Gets the name of the object, which we use as the path for an IIS7 virtual directory.
        /// </summary>
        public string Path => virtualDirectory.Path;

        /// <summary>
        ///     Gets the path of this web site's content on disk.
        /// </summary>
        public string PhysicalPath => Environment.ExpandEnvironmentVariables(virtualDirectory.PhysicalPath);

        /// <summary>
        ///     Gets an array of this virtual directory's children.
        /// </summary>
        /// <returns>An array containing all the children contained in this instance's Children</returns>
        public IIISSiteChild[] GetChildren() {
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

        /// <summary>
        ///     Compares this IIS7VirtualDir to another object.
        /// </summary>
        /// <param name="obj">The object to compare to</param>
        /// <returns>The results of the path comparison</returns>
        public int CompareTo(object obj) {
            var child = (IIISSiteChild)obj;
            // Same culture-sensitive path ordering as IIS7Application, so mixed lists of both
            // types sort consistently.
            return string.Compare(Path, child.Path);
        }
        #endregion
    }
}
