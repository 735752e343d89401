/*
 * Declares the contract for spotting an outgoing backend from an intercepted method and describing
 * it by a display name and identifying properties.
 */
using System.Collections.Generic;
using AlviRel.Common.Detection;

namespace AlviRel.Common.Detection
{
    /// <summary>
    /// Identifies an outgoing backend from an intercepted method.
    /// </summary>
    internal interface IBackendDetector
    {
        string TypeName { get; }
        string SubTypeName { get; }
        /// <summary>
        /// Returns the backend found for the method context, which the caller passes as
        /// IMethodContext.
        /// </summary>
        IBackendInfo Detect(IMethodContext methodContext);
    }

    public interface IBackendInfo
    {
        string DisplayName { get; }
        void AddIdentifyingProperties(IDictionary<BackendIdentifyingProperty, string> properties);
    }
}
