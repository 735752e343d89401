/*
 * Response carrying a list of ControllerConfigurationContext entries, serialized with protobuf-net
 * for IPC.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.Collections.Generic;
	using AlviRel.Agent.Conf;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="InterceptorContextResponse")]
	internal class InterceptorContextResponse : IExtensible
	{
		private IExtension extensionObject;
		private readonly List<ControllerConfigurationContext> _contexts = new List<ControllerConfigurationContext>();

		public InterceptorContextResponse()
		{
		}

		/// <summary>
		/// Get-only property over the list created by the field initializer. protobuf-net appends
		/// decoded items to that list, so it is never null and an empty response yields an empty
		/// list.
		/// </summary>
		[ProtoMember(1, Name="contexts", DataFormat=DataFormat.Default)]
		public List<ControllerConfigurationContext> contexts
		{
			get
			{
				return this._contexts;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
