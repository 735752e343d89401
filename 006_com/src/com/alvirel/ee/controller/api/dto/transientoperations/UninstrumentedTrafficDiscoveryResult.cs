/*
 * Wraps the call graphs found by uninstrumented traffic discovery as an array.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
    using Serializable = AlviRel.Utils.Wrappers.Serializable;
    using CallGraph = com.alvirel.ee.controller.api.dto.transactionmonitor.CallGraph;

	internal class UninstrumentedTrafficDiscoveryResult : ITransientOperationResult, RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;
		/// <summary>
		/// Null until set, and stored and returned by reference with no copy.
		/// </summary>
		private CallGraph[] callGraph;

		public virtual CallGraph[] getCallGraph()
		{
			return callGraph;
		}

		public virtual void setCallGraph(CallGraph[] callGraph)
		{
			this.callGraph = callGraph;
		}
	}
}
