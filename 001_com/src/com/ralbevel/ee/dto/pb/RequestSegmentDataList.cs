/*
 * Protobuf-net message that carries one repeated field, tag 2, of RequestSegmentData entries, and
 * keeps an extension holder for wire fields that match no member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="RequestSegmentDataList")]
	internal class RequestSegmentDataList : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The list is readonly and built with the object, so Segments is never null and has no
		/// setter; entries are added to this same list in place.
		/// </summary>
		private readonly List<global::com.ralbevel.ee.dto.pb.RequestSegmentData> _requestsegmentdataList = new List<global::com.ralbevel.ee.dto.pb.RequestSegmentData>();
		[ProtoMember(2, Name="requestsegmentdataList", DataFormat=DataFormat.Default)]
		public List<global::com.ralbevel.ee.dto.pb.RequestSegmentData> Segments
		{
			get
			{
				return this._requestsegmentdataList;
			}
		}
		private IExtension extensionObject;
		/// <summary>
		/// Creates the extension holder on first request only when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
