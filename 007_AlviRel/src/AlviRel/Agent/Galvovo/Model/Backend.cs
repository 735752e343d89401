using System;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo.Model
{
  /// <summary>
  /// A backend known to the controller. The ID, exit point type and node ID are required, and the
  /// tier is optional.
  /// </summary>
  public class Backend : Item
  {
    private const string ClassName = "Backend";

    /// <exception cref="ArgumentException"></exception>
    public Backend(string name, string id, string exitPointType, string applicationComponentNodeId, string tierId = "")
    : base(name)
    {
      ID = id;
      // Each required argument is checked in turn, so only the first null or empty one is named in
      // the exception.
      if (string.IsNullOrEmpty(id))
      {
        throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "ID"));
      }

      ExitPointType = exitPointType;
      if (string.IsNullOrEmpty(exitPointType))
      {
        throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "exit point type"));
      }

      ApplicationComponentNodeId = applicationComponentNodeId;
      if (string.IsNullOrEmpty(applicationComponentNodeId))
      {
        throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "application component node ID"));
      }

      // A null tierId becomes empty, which IsResolved treats the same as "0".
      TierID = tierId ?? string.Empty;
    }

    public string ID
    {
      get;
      private set;
    }

    public string ExitPointType
    {
      get;
      private set;
    }

    public string ApplicationComponentNodeId { get; set; }

    /// <summary>
    /// IsResolved is true if either the tier ID or the node ID is non-empty and not "0". Both
    /// setters are public, so the result can change after construction.
    /// </summary>
    public string TierID { get; set; }

    /// <summary>
    /// Returns true if the back end registration is resolved and its node can be queried
    /// Back ends with unregistered node IDs are not yet registered as the application has not added trace to that node
    /// </summary>
    public bool IsResolved => (!string.IsNullOrEmpty(TierID) && TierID != "0") || (!string.IsNullOrEmpty(ApplicationComponentNodeId) && ApplicationComponentNodeId != "0");

    /// <summary>
    /// Display details of exit point type
    /// </summary>
    public string DisplayDetails
    {
      get
      {
        return string.Format("{0} [ID: {1} Type: {2}]", Name, ID, ExitPointType);
      }
    }
  }
}
