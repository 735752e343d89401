using System;
using System.Collections.Generic;
using System.IO;

using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo.Model.IIS
{
  internal static class IISHelper
  {
    #region Properties

    /// <summary>
    /// Read once from settings when the class is first used. Later changes to the setting have no
    /// effect until restart.
    /// </summary>
    public static readonly bool EnableFullDepthIIScan = AlviRel.Properties.Settings.Default.EnableFullDepthIIScan;

    private static Logger _logger;
    private static Logger Logger
    {
      get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "IISHelper")); }
    }

    #endregion Properties

    #region Methods
    /// <summary>
    /// Recursively adds all children for a physical path as a IIISFolder child.
    /// </summary>
    public static void AddSubFolders(string parentPhysicalPath, List<IIISSiteChild> children)
    {
      // With full-depth scanning off, folders get no subfolder children and only IIS-defined
      // children are added later.
      if (!EnableFullDepthIIScan)
      {
        return;
      }
      if (Directory.Exists(Environment.ExpandEnvironmentVariables(parentPhysicalPath)))
      {
        // Each new IISFolder scans its own subdirectories in its constructor, so this walks the
        // whole directory tree beneath the parent. A missing path adds nothing.
        foreach (string directory in Directory.GetDirectories(Environment.ExpandEnvironmentVariables(parentPhysicalPath)))
        {
          IISFolder folder = new IISFolder(Path.GetFileName(Environment.ExpandEnvironmentVariables(directory)), directory);
          children.Add(folder);
        }
        // Sorting relies on IComparable. It works here because every item added is an IISFolder.
        children.Sort();
      }
    }

    /// <summary>
    /// Attempts to find the specified child in the site hierarchy and adds it.
    /// </summary>
    /// <param name="parentPhysicalPath">The parent physical path.</param>
    /// <param name="child">The child.</param>
    /// <param name="children">The list (or hierarchy) of children.</param>
    /// <returns>True if found.</returns>
    public static bool FindChild(string parentPhysicalPath, IIISSiteChild child, List<IIISSiteChild> children)
    {
      // Search order: an entry with the same physical path at this level, then this level if the
      // child's parent directory matches, then each child's subtree. The first success stops the
      // search.
      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChild_FindChildStarting", parentPhysicalPath);
      bool foundChild = false;
      bool foundAllValues = true;

      if (child == null)
      {
        Logger.LogInformation(LoggingResources.ResourceManager, "IISHelper_FindChildChildWasNull", parentPhysicalPath);
        foundAllValues = false;
      }
      if (children == null)
      {
        Logger.LogInformation(LoggingResources.ResourceManager, "IISHelper_FindChildChildrenWereNull", parentPhysicalPath);
        foundAllValues = false;
      }

      // A null child or a null list skips all three steps and returns false.
      if (foundAllValues)
      {
        foundChild = FindChildInChildren(child, children);
      }
      if (foundAllValues && !foundChild)
      {
        foundChild = FindChildForPathAndAddToChildren(parentPhysicalPath, child, children);
      }
      if (foundAllValues && !foundChild)
      {
        foundChild = FindChildInChildrenOfChildren(child, children);
      }
      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChild_FindChildCompleted", parentPhysicalPath, foundChild);
      return foundChild;
    }

    /// <summary>
    /// Finds the child in the graph
    /// </summary>
    /// <param name="child">The child.</param>
    /// <param name="children">The children.</param>
    /// <returns>True if found.</returns>
    private static bool FindChildInChildren(IIISSiteChild child, ICollection<IIISSiteChild> children)
    {
      bool foundChild = false;
      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChildInChildren_FindChildInChildrenStarting");

      try
      {
        foreach (IIISSiteChild loopChild in children)
        {
          // Paths are compared as exact strings, so differences in case or a trailing slash count
          // as different locations.
          if (loopChild.PhysicalPath == child.PhysicalPath)
          {
            if (loopChild.Path != child.Path)
            {
              // A plain folder at the same location is replaced by the child, which inherits the
              // folder's discovered subfolders. The collection changes here, so the loop must stop
              // right after.
              if (loopChild is IISFolder)
              {
                child.Children = loopChild.Children;
                children.Remove(loopChild);
                children.Add(child);
              }
              else
              {
                // Another non-folder entry already occupies this physical path, so the child is
                // not added and false is returned.
                break; // We already have a virtual directory at this level in the list.
              }
            }
            // Also reached when the paths match as well, meaning the same child is already
            // present.
            foundChild = true;
            break;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.LogException(ex);
        foundChild = false;
      }

      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChildInChildren_FindChildInChildrenCompleted", foundChild.ToString());
      return foundChild;
    }

    /// <summary>
    /// Finds the child for the specified path starting from the specified parent
    /// </summary>
    /// <param name="parentPhysicalPath">The parent physical path.</param>
    /// <param name="child">The site hierarchy child.</param>
    /// <param name="children">The list of children.</param>
    /// <returns>True if found otherwise false.</returns>
    private static bool FindChildForPathAndAddToChildren(string parentPhysicalPath, IIISSiteChild child, ICollection<IIISSiteChild> children)
    {
      bool foundChild = false;
      bool foundValues = true;
      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChildForPathAndAddToChildren_FindChildForPathAndAddToChildrenStarting", parentPhysicalPath);

      if (string.IsNullOrEmpty(child.PhysicalPath))
      {
        Logger.LogInformation(LoggingResources.ResourceManager, "IISHelper_FindChildForPathAndAddToChildrenPhysicalPathNotSet", child.Path);
        foundValues = false;
      }

      if (foundValues)
      {
        try
        {
          // GetParent returns null for a root directory, and the child is then left to the next
          // search step.
          DirectoryInfo parent = Directory.GetParent(child.PhysicalPath);
          // Exact string match with the expanded parent path, so the parent path must be given in
          // the same form.
          if (parent != null && parentPhysicalPath == parent.FullName)
          {
            children.Add(child);
            foundChild = true;
          }
        }
        catch (Exception ex)
        {
          Logger.LogException(ex);
          foundChild = false;
        }
      }
      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChildForPathAndAddToChildren_FindChildForPathAndAddToChildrenCompleted", parentPhysicalPath, foundChild.ToString());
      return foundChild;
    }

    /// <summary>
    /// Finds the child in the children's children.
    /// </summary>
    /// <param name="child">The child.</param>
    /// <param name="children">The children.</param>
    /// <returns>True if found.</returns>
    private static bool FindChildInChildrenOfChildren(IIISSiteChild child, IEnumerable<IIISSiteChild> children)
    {
      bool foundChild = false;
      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChildInChildrenOfChildren_FindChildInChildrenOfChildrenStarting");

      try
      {
        foreach (IIISSiteChild loopChild in children)
        {
          // Recurses through each child's own FindChild. The first subtree that takes the child
          // ends the search, so a child is added in at most one place.
          if (loopChild.FindChild(child))
          {
            foundChild = true;
            break;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.LogException(ex);
        foundChild = false;
      }

      Logger.LogDebug(LoggingResources.ResourceManager, "IISHelper_FindChildInChildrenOfChildren_FindChildInChildrenOfChildrenCompleted", foundChild.ToString());
      return foundChild;
    }
    #endregion Methods
  }
}
