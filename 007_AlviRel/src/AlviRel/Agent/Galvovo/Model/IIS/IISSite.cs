using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;

namespace AlviRel.Agent.Galvovo.Model.IIS
{
  /// <summary>
  /// Abstract class defining an IIS Site
  /// </summary>
  public abstract class IISSite : IIISSite, IItem
  {
    private static Logger _logger;

    /// <summary>
    /// One logger shared by all site types, created on first use.
    /// </summary>
    protected static Logger Logger
    {
      get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "IIS")); }
    }

    /// <summary>
    /// IIS Site Name
    /// </summary>
    public string Name { get; protected set; }

    /// <summary>
    /// IIS Applications
    /// </summary>
    public IIISSiteChild[] Applications { get; protected set; }
  }
}
