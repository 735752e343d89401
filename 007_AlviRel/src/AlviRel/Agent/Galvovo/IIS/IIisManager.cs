/*
 * Describes access to IIS: its version, application pool accounts and identity group, the sites, a
 * model traversal depth limit, and start, stop and cleanup operations that return extended
 * results.
 */
using AlviRel.Agent.Galvovo.Model.IIS;
using AlviRel.Infrastructure.Common;
using System.Collections.Generic;

namespace AlviRel.Agent.Galvovo.IIS
{
    public interface IIIsManager
    {
        int Version { get; }
        IEnumerable<string> AppPoolAccounts { get; }
        string AppPoolIdentityGroup { get; }
        IEnumerable<IIISSite> Sites { get; }
        uint IISModelTraversingDeepth { get; }
        ExtendedOperationResult StartIIS();
        ExtendedOperationResult StopIIS();
        ExtendedOperationResult Cleanup();
    }
}
