/*
 * Represents one IIS application as a node in a tree of items. The public constructor drops one
 * leading slash from the app path, builds a backslash-joined name from the parent's name, then
 * walks the Parent chain and caches the root. Items sort by app path, and the other properties
 * carry tier, monitoring and display state.
 */
using System;
using System.Drawing;

using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo.Model.IIS
{
  public class IISItem : Item, IComparable
  {
    private IISItem _rootNode;

    public IISItem(IItem parent, string iisApp, bool isRootItem = false)
    {
      // A parent that is not an IISItem leaves Parent null, so this item becomes its own root with
      // depth 1.
      Parent = parent as IISItem;
      FirstChildren = new NameSearchableItemList<IISItem>();
      IISApp = iisApp ?? string.Empty;

      RemovePrefixSlash();

      CreateName(parent, isRootItem);

      IISItem rootOfParent = this;
      while ((rootOfParent.Parent) != null)
      {
        rootOfParent = rootOfParent.Parent;
      }

      _rootNode = rootOfParent;
    }

    private IISItem(string name)
      : base(name)
    {
      FirstChildren = new NameSearchableItemList<IISItem>();
    }

    public IISItem Parent { get; private set; }

    public object Object { get; set; }

    public NameSearchableItemList<IISItem> FirstChildren { get; set; }

    public string IISApp { get; private set; }

    public string ADApp { get; set; }

    public string Tier { get; set; }

    /// <summary>
    /// Tier is assigned?
    /// </summary>
    public bool TierIsAssigned => !string.IsNullOrEmpty(Tier);

    public bool EUM { get; set; }

    /// <summary>
    /// FontInfo used
    /// </summary>
    public Font FontInfo { get; set; }

    public bool IsDirty { get; set; }

    public bool Disabled { get; set; }

    /// <summary>
    /// True if we have a web.config
    /// </summary>
    public bool Webconfig { get; set; }
    public IIISSiteChild[] Children { get; set; }

    /// <summary>
    /// The depth of the node
    /// </summary>
    public uint DepthOfNode
    {
      // Counts this item plus each ancestor: a root gives 1 and its child gives 2.
      get
      {
        var parent = this;
        uint depth = 0;

        do
        {
          parent = parent.Parent;
          depth++;
        }
        while (parent != null);
        return depth;
      }
    }

    public string RootNodeName => _rootNode.IISApp;

    public IISItem RootNode => _rootNode;

    public int CompareTo(object obj)
    {
      var itemToCompare = (IISItem)obj;
      return string.Compare(IISApp, itemToCompare.IISApp);
    }

    private void RemovePrefixSlash()
    {
      // Strips only when more than one character remains, so "/" stays as it is while "/shop"
      // becomes "shop".
      if (IISApp.Length > 1 && IISApp[0] == '/')
      {
        IISApp = IISApp.Remove(0, 1);
      }
    }

    private void CreateName(IItem parent, bool isRootItem)
    {
      // Example: a parent named Default Web Site and the app /shop give "Default Web Site\shop".
      Name = isRootItem || parent == null ? IISApp : $"{parent.Name}\\{IISApp}";
    }
  }
}
