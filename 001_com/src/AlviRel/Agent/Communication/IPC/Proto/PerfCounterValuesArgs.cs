/*
 * Request listing the performance counter definitions whose values are wanted, serialized with
 * protobuf-net.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.Collections.Generic;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="PerfCounterValuesArgs")]
	internal class PerfCounterValuesArgs : IExtensible
	{
		private IExtension extensionObject;
		private readonly List<PerfCounterMetricDefinition> _definitions = new List<PerfCounterMetricDefinition>();

		public PerfCounterValuesArgs()
		{
		}

		/// <summary>
		/// Get-only property over a list created by its initializer. protobuf-net appends each
		/// decoded definition to it, so it is empty, not null, when the message carries none.
		/// </summary>
		[ProtoMember(1, Name="definitions", DataFormat=DataFormat.Default)]
		public List<PerfCounterMetricDefinition> definitions
		{
			get
			{
				return this._definitions;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
