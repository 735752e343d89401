using System;
using System.Collections.Generic;
using System.IO;

using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo.Model.IIS
{
  /// <summary>
  /// A physical directory in the site tree. Its subfolders are discovered when the folder is
  /// constructed.
  /// </summary>
  internal class IISFolder : IIISSiteChild, IComparable
  {
    private readonly string physicalPath;
    private readonly string path;

    public IISFolder(string path, string physicalPath)
    {
      this.path = path;
      // Environment variables are expanded here so that PhysicalPath comparisons in IISHelper use
      // the expanded form.
      this.physicalPath = Environment.ExpandEnvironmentVariables(physicalPath);
      Children = new List<IIISSiteChild>();

      // Gets the unexpanded path, and AddSubFolders expands it again itself. This call recurses
      // through IISFolder, so large trees are built eagerly.
      IISHelper.AddSubFolders(physicalPath, Children);
    }

    public List<IIISSiteChild> Children { get; set; }

    #region IIISSiteChildren

    /// <summary>
    /// The display path.
    /// </summary>
    public string Path => path;

    /// <summary>
    /// The physical path of a folder.
    /// </summary>
    public string PhysicalPath => physicalPath;

    /// <summary>
    /// Gets an array of IIISSiteChild children.
    /// </summary>
    /// <returns>The array of children</returns>
    public IIISSiteChild[] GetChildren()
    {
      return Children.ToArray();
    }

    /// <summary>
    /// Finds the specified child in the hierarchy and adds it.
    /// </summary>
    /// <param name="child">The child.</param>
    /// <returns>True if found.</returns>
    public bool FindChild(IIISSiteChild child)
    {
      return IISHelper.FindChild(PhysicalPath, child, Children);
    }
    #endregion

    /// <summary>
    /// Throws InvalidCastException for objects that are not IIISSiteChild. Ordering uses
    /// culture-sensitive comparison of the display path.
    /// </summary>
    public int CompareTo(object obj)
    {
      var pathToCompare = (IIISSiteChild)obj;
      return string.Compare(Path, pathToCompare.Path);
    }
  }
}
