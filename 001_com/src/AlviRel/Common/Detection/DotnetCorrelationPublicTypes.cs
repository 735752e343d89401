/*
 * Defines the types that snapshot and correlation collectors work with. IMethodContext exposes an
 * intercepted call's target, parameters by index, return value and exception; ISnapshotInfo
 * carries detail text and adds snapshot properties; IAsyncExitInfo adds continuation data for
 * async exits.
 */
using System;

namespace AlviRel.Common.Detection
{
    public interface IAsyncExitInfo : ISnapshotInfo
    {
        string ContinuationDetails { get; }
        Object CorrelationObject { get; }
        Object AsyncResult { get; }
    }

    public interface ISnapshotInfo
    {
        string DetailsString { get; }
        void AddProperties(System.Collections.Generic.IDictionary<SnapshotProperty, string> properties);
    }

    public interface IMethodContext
    {
        object This { get; }
        Exception ExceptionContent { get; }
        object ReturnValue { get; }
        int ParameterCount { get; }
        object GetParameterValue(int index);
    }
}

namespace AlviRel.Common
{
    public enum UsedViaType
    {
        Reflection,
        Profiler
    }
}
