using Microsoft.Web.Administration;

namespace AlviRel.Agent.Galvovo.Model.IIS.IIS7
{
  /// <summary>
  /// Class encapsulating .NET 4.0 ApplicationPool with Galvovo specific settings
  /// </summary>
  internal class AppPool
  {
    /// <summary>
    /// Pairs a pool with whether its autoStart setting is to be restored to false on exit.
    /// </summary>
    public AppPool(ApplicationPool pool, bool restoreAutoAstart)
    {
      Pool = pool;
      RestoreAutoAstart = restoreAutoAstart;
    }

    /// <summary>
    /// .NET 4.0 ApplicationPool.
    /// </summary>
    public ApplicationPool Pool { get; private set; }
    
    /// <summary>
    /// Whether to restore the autoStart parameter back to false when Galvovo exits.
    /// </summary>
    public bool RestoreAutoAstart { get; private set; }
  }
}
