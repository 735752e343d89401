/*
 * Defines a protobuf message that carries an optional nested flow-group message and an optional
 * boolean flag, each kept in its own single-member oneof so that whether a field is set is tracked
 * apart from its value. Values come in through the property setters, the copy constructor,
 * MergeFrom with another instance, or wire parsing in InternalMergeFrom. They go out through
 * InternalWriteTo, and CalculateSize must return exactly the number of bytes it writes. Each oneof
 * pairs an object slot with a case enum, and every accessor reads the two together, so they must
 * always change in step.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

#pragma warning disable 1591

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
	#region Messages
	[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
	internal sealed class FlowGroupDPIConfig : pb::IMessage<FlowGroupDPIConfig>, global::System.IEquatable<FlowGroupDPIConfig>, pb::IDeepCloneable<FlowGroupDPIConfig>, pb::IBufferMessage {
		/// <summary>
		/// Parsing creates an empty instance through this factory and then fills it, so the
		/// parameterless constructor must leave every oneof at None.
		/// </summary>
		private static readonly pb::MessageParser<FlowGroupDPIConfig> _parser = new pb::MessageParser<FlowGroupDPIConfig>(() => new FlowGroupDPIConfig());
		/// <summary>
		/// Holds fields whose tags this class does not recognise, so they survive a parse and
		/// re-serialize round trip. It stays null until such a field is read or merged in.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static pb::MessageParser<FlowGroupDPIConfig> Parser { get { return _parser; } }

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static pbr::MessageDescriptor Descriptor {
			// The index must match this message's position in the generated file descriptor's
			// message list, or reflection would describe the wrong type.
			get { return global::netvizagent.api.configuration.NetVizAgentCommunication.NetVizAgentCommunicationReflection.Descriptor.MessageTypes[25]; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		pbr::MessageDescriptor pb::IMessage.Descriptor {
			get { return Descriptor; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public FlowGroupDPIConfig() {
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public FlowGroupDPIConfig(FlowGroupDPIConfig other) : this() {
			// Only cases that are set are copied, so an unset field stays None in the copy. The
			// flow group is cloned so the copy does not share the nested instance with the source,
			// while the bool is copied by value.
			switch (other.FlowGroupOneOfCase) {
				case FlowGroupOneOfOneofCase.FlowGroup:
				FlowGroup = other.FlowGroup.Clone();
				break;
			}

			switch (other.DpiFlagOneOfCase) {
				case DpiFlagOneOfOneofCase.DpiFlag:
				DpiFlag = other.DpiFlag;
				break;
			}

			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public FlowGroupDPIConfig Clone() {
			return new FlowGroupDPIConfig(this);
		}

		/// <summary>Field number for the "flow_group" field.</summary>
		public const int FlowGroupFieldNumber = 1;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizFlowGroup FlowGroup {
			// Reads as null unless the case is FlowGroup. Assigning null resets the case to None,
			// which makes a null assignment equivalent to ClearFlowGroupOneOf.
			get { return flowGroupOneOfCase_ == FlowGroupOneOfOneofCase.FlowGroup ? (global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizFlowGroup) flowGroupOneOf_ : null; }
			set {
				flowGroupOneOf_ = value;
				flowGroupOneOfCase_ = value == null ? FlowGroupOneOfOneofCase.None : FlowGroupOneOfOneofCase.FlowGroup;
			}
		}

		/// <summary>Field number for the "dpi_flag" field.</summary>
		public const int DpiFlagFieldNumber = 2;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool DpiFlag {
			// An unset flag reads as false, so only HasDpiFlag tells an unset flag from an
			// explicit false.
			get { return HasDpiFlag ? (bool) dpiFlagOneOf_ : false; }
			set {
				// Assigning false still marks the case as set, so an explicit false is serialized
				// and survives a round trip.
				dpiFlagOneOf_ = value;
				dpiFlagOneOfCase_ = DpiFlagOneOfOneofCase.DpiFlag;
			}
		}
		/// <summary>Gets whether the "dpi_flag" field is set</summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool HasDpiFlag {
			get { return dpiFlagOneOfCase_ == DpiFlagOneOfOneofCase.DpiFlag; }
		}
		/// <summary>Clears the value of the "dpi_flag" field</summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void ClearDpiFlag() {
			// Clears the whole oneof only when the flag is set, so calling this on an unset flag
			// changes nothing.
			if (HasDpiFlag) {
				ClearDpiFlagOneOf();
			}
		}

		/// <summary>
		/// Stored as object because the slot is shared by the oneof; the FlowGroup getter casts it
		/// back after checking the case.
		/// </summary>
		private object flowGroupOneOf_;
		private FlowGroupOneOfOneofCase flowGroupOneOfCase_ = FlowGroupOneOfOneofCase.None;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public FlowGroupOneOfOneofCase FlowGroupOneOfCase {
			get { return flowGroupOneOfCase_; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void ClearFlowGroupOneOf() {
			flowGroupOneOfCase_ = FlowGroupOneOfOneofCase.None;
			flowGroupOneOf_ = null;
		}

		private object dpiFlagOneOf_;
		private DpiFlagOneOfOneofCase dpiFlagOneOfCase_ = DpiFlagOneOfOneofCase.None;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public DpiFlagOneOfOneofCase DpiFlagOneOfCase {
			get { return dpiFlagOneOfCase_; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void ClearDpiFlagOneOf() {
			dpiFlagOneOfCase_ = DpiFlagOneOfOneofCase.None;
			dpiFlagOneOf_ = null;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other) {
			// The as-cast gives null for any other type, and the typed overload returns false for
			// null.
			return Equals(other as FlowGroupDPIConfig);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(FlowGroupDPIConfig other) {
			if (ReferenceEquals(other, null)) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			// Value comparison alone cannot tell unset from false or null, so the two case
			// comparisons that follow are what separate them.
			if (!object.Equals(FlowGroup, other.FlowGroup)) return false;
			if (DpiFlag != other.DpiFlag) return false;
			if (FlowGroupOneOfCase != other.FlowGroupOneOfCase) return false;
			if (DpiFlagOneOfCase != other.DpiFlagOneOfCase) return false;
			return Equals(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode() {
			int hash = 1;
			// The case enums are XORed in as well, so an explicit false flag (case 2) hashes
			// differently from an unset one (case 0) even though both values read false.
			if (flowGroupOneOfCase_ == FlowGroupOneOfOneofCase.FlowGroup) hash ^= FlowGroup.GetHashCode();
			if (HasDpiFlag) hash ^= DpiFlag.GetHashCode();
			hash ^= (int) flowGroupOneOfCase_;
			hash ^= (int) dpiFlagOneOfCase_;
			if (_unknownFields != null) {
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString() {
			return pb::JsonFormatter.ToDiagnosticString(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void WriteTo(pb::CodedOutputStream output) {
			output.WriteRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
			// Tag 10 is field 1 shifted left by three bits with wire type 2 (length-delimited).
			// Tag 16 is field 2 shifted with wire type 0 (varint). Only set fields are written.
			if (flowGroupOneOfCase_ == FlowGroupOneOfOneofCase.FlowGroup) {
				output.WriteRawTag(10);
				output.WriteMessage(FlowGroup);
			}
			if (HasDpiFlag) {
				output.WriteRawTag(16);
				output.WriteBool(DpiFlag);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize() {
			int size = 0;
			if (flowGroupOneOfCase_ == FlowGroupOneOfOneofCase.FlowGroup) {
				// One byte for tag 10 plus ComputeMessageSize, which includes the nested message's
				// length prefix. The bool costs one tag byte and one value byte, so 2 in all.
				size += 1 + pb::CodedOutputStream.ComputeMessageSize(FlowGroup);
			}
			if (HasDpiFlag) {
				size += 1 + 1;
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(FlowGroupDPIConfig other) {
			if (other == null) {
				return;
			}
			switch (other.FlowGroupOneOfCase) {
				case FlowGroupOneOfOneofCase.FlowGroup:
				// When both sides hold a flow group, the other message's fields are merged into
				// the existing instance rather than replacing it. A set flag in the other message
				// overwrites this one's.
				if (FlowGroup == null) {
					FlowGroup = new global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizFlowGroup();
				}
				FlowGroup.MergeFrom(other.FlowGroup);
				break;
			}

			switch (other.DpiFlagOneOfCase) {
				case DpiFlagOneOfOneofCase.DpiFlag:
				DpiFlag = other.DpiFlag;
				break;
			}

			// Unknown fields from the other message are combined with this message's own, not
			// dropped.
			_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(pb::CodedInputStream input) {
			input.ReadRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
			uint tag;
			// ReadTag returns 0 at the end of the input or of the current length limit, which ends
			// the loop.
			while ((tag = input.ReadTag()) != 0) {
			// A wire type of 4 marks an end group, which closes a group this message is nested in.
			if ((tag & 7) == 4) {
				// Abort on any end group tag.
				return;
			}
			switch(tag) {
					default:
						// Any tag that does not match 10 or 16 exactly is kept as an unknown
						// field, including fields 1 or 2 sent with an unexpected wire type.
						_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 10: {
						global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizFlowGroup subBuilder = new global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizFlowGroup();
						// If field 1 appears more than once, later occurrences merge into the
						// value read earlier instead of replacing it.
						if (flowGroupOneOfCase_ == FlowGroupOneOfOneofCase.FlowGroup) {
							subBuilder.MergeFrom(FlowGroup);
						}
						input.ReadMessage(subBuilder);
						FlowGroup = subBuilder;
						break;
					}
					case 16: {
						// If field 2 appears more than once, the last value read wins.
						DpiFlag = input.ReadBool();
						break;
					}
				}
			}
		}
			/// <summary>Holder for oneof values</summary>
			public enum FlowGroupOneOfOneofCase {
				/// <summary>
				/// Each non-None value equals its field's number, so FlowGroup is 1 here and
				/// DpiFlag is 2 below.
				/// </summary>
				None = 0,
				FlowGroup = 1,
			}
			public enum DpiFlagOneOfOneofCase {
				None = 0,
				DpiFlag = 2,
			}

	}
	#endregion
}
