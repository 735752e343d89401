/*
 * Wraps a list of unresolved backend call records as one protobuf-net message, so the whole list
 * travels as a single repeated field; unmapped fields are kept through IExtensible.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable, ProtoContract(Name="UnresolvedBackendCallInfoList")]
	internal class UnresolvedBackendCallInfoList : IExtensible
	{
		private IExtension extensionObject;

		private readonly List<UnresolvedBackendCallInfo> _unresolvedbackendcallinfoList = new List<UnresolvedBackendCallInfo>();

		public UnresolvedBackendCallInfoList()
		{
		}

		/// <summary>
		/// Repeated field 2 has no setter, so deserialization appends into the readonly list, and
		/// an empty message leaves it empty rather than null.
		/// </summary>
		[ProtoMember(2, Name="unresolvedbackendcallinfoList", DataFormat=DataFormat.Default)]
		public List<UnresolvedBackendCallInfo> unresolvedbackendcallinfoList
		{
			get
			{
				return this._unresolvedbackendcallinfoList;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
