/*
 * Defines a protobuf-net message that pairs operations to start with IDs of operations to cancel.
 * Both are repeated fields held in get-only lists that are filled in place rather than replaced.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
	[ProtoContract(Name = "AppAgentOperationInfo")]
	[Serializable]
	internal class AppAgentOperationInfo : IExtensible
	{
		private readonly List<AppAgentOperation> _newOperations = new List<AppAgentOperation>();

		/// <summary>
		/// Signed IDs in ZigZag form, so -1 is written as 1 and 2 as 4.
		/// </summary>
		private readonly List<long> _cancelOperationIds = new List<long>();

		private IExtension extensionObject;

		[ProtoMember(2, Name = "newOperations", DataFormat = DataFormat.Default)]
		public List<AppAgentOperation> NewOperations
		{
			get
			{
				return this._newOperations;
			}
		}

		[ProtoMember(3, Name = "cancelOperationIds", DataFormat = DataFormat.ZigZag)]
		public List<long> CancelOperationIds
		{
			get
			{
				return this._cancelOperationIds;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
