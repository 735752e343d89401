using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Com.Ralbevel.Ee.Dto.Pb
{
	[DebuggerDisplay("{ToString(),nq}")]
	internal sealed class FlowGroup : IMessage<FlowGroup>, IMessage, IEquatable<FlowGroup>, IDeepCloneable<FlowGroup>, IBufferMessage
	{
		private static readonly MessageParser<FlowGroup> _parser = new MessageParser<FlowGroup>(() => new FlowGroup());

		private UnknownFieldSet _unknownFields;

		public const int IdFieldNumber = 2;
		private long id_;

		public const int SrcIPFieldNumber = 3;
		private string srcIP_ = "";

		public const int DestIPFieldNumber = 4;
		private string destIP_ = "";

		public const int DestPortFieldNumber = 5;
		private long destPort_;

		public const int ProtocolFieldNumber = 6;
		private string protocol_ = "";

		public const int FlowGroupTypeFieldNumber = 7;
		private string flowGroupType_ = "";

		public const int CreatedOnFieldNumber = 8;
		private long createdOn_;

		public const int ModifiedOnFieldNumber = 9;
		private long modifiedOn_;

		public const int ApplicationIdFieldNumber = 10;
		private long applicationId_;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<FlowGroup> Parser
		{
			get { return _parser; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor
		{
			get { return NetVizControllerConfigurationReflection.Descriptor.MessageTypes[7]; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor
		{
			get { return Descriptor; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public FlowGroup()
		{
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public FlowGroup(FlowGroup other) : this()
		{
			id_ = other.id_;
			srcIP_ = other.srcIP_;
			destIP_ = other.destIP_;
			destPort_ = other.destPort_;
			protocol_ = other.protocol_;
			flowGroupType_ = other.flowGroupType_;
			createdOn_ = other.createdOn_;
			modifiedOn_ = other.modifiedOn_;
			applicationId_ = other.applicationId_;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public FlowGroup Clone()
		{
			return new FlowGroup(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public long Id
		{
			get { return id_; }
			set { id_ = value; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public string SrcIP
		{
			get { return srcIP_; }
			set { srcIP_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public string DestIP
		{
			get { return destIP_; }
			set { destIP_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public long DestPort
		{
			get { return destPort_; }
			set { destPort_ = value; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public string Protocol
		{
			get { return protocol_; }
			set { protocol_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public string FlowGroupType
		{
			get { return flowGroupType_; }
			set { flowGroupType_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public long CreatedOn
		{
			get { return createdOn_; }
			set { createdOn_ = value; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public long ModifiedOn
		{
			get { return modifiedOn_; }
			set { modifiedOn_ = value; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public long ApplicationId
		{
			get { return applicationId_; }
			set { applicationId_ = value; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return Equals(other as FlowGroup);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(FlowGroup other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}
			if (ReferenceEquals(other, this))
			{
				return true;
			}
			if (Id != other.Id) return false;
			if (SrcIP != other.SrcIP) return false;
			if (DestIP != other.DestIP) return false;
			if (DestPort != other.DestPort) return false;
			if (Protocol != other.Protocol) return false;
			if (FlowGroupType != other.FlowGroupType) return false;
			if (CreatedOn != other.CreatedOn) return false;
			if (ModifiedOn != other.ModifiedOn) return false;
			if (ApplicationId != other.ApplicationId) return false;
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int hash = 1;
			if (Id != 0L) hash ^= Id.GetHashCode();
			if (SrcIP.Length != 0) hash ^= SrcIP.GetHashCode();
			if (DestIP.Length != 0) hash ^= DestIP.GetHashCode();
			if (DestPort != 0L) hash ^= DestPort.GetHashCode();
			if (Protocol.Length != 0) hash ^= Protocol.GetHashCode();
			if (FlowGroupType.Length != 0) hash ^= FlowGroupType.GetHashCode();
			if (CreatedOn != 0L) hash ^= CreatedOn.GetHashCode();
			if (ModifiedOn != 0L) hash ^= ModifiedOn.GetHashCode();
			if (ApplicationId != 0L) hash ^= ApplicationId.GetHashCode();
			if (_unknownFields != null)
			{
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return JsonFormatter.ToDiagnosticString(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void WriteTo(CodedOutputStream output)
		{
			output.WriteRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalWriteTo(ref WriteContext output)
		{
			if (Id != 0L)
			{
				output.WriteRawTag(16);
				output.WriteInt64(Id);
			}
			if (SrcIP.Length != 0)
			{
				output.WriteRawTag(26);
				output.WriteString(SrcIP);
			}
			if (DestIP.Length != 0)
			{
				output.WriteRawTag(34);
				output.WriteString(DestIP);
			}
			if (DestPort != 0L)
			{
				output.WriteRawTag(40);
				output.WriteInt64(DestPort);
			}
			if (Protocol.Length != 0)
			{
				output.WriteRawTag(50);
				output.WriteString(Protocol);
			}
			if (FlowGroupType.Length != 0)
			{
				output.WriteRawTag(58);
				output.WriteString(FlowGroupType);
			}
			if (CreatedOn != 0L)
			{
				output.WriteRawTag(64);
				output.WriteInt64(CreatedOn);
			}
			if (ModifiedOn != 0L)
			{
				output.WriteRawTag(72);
				output.WriteInt64(ModifiedOn);
			}
			if (ApplicationId != 0L)
			{
				output.WriteRawTag(80);
				output.WriteInt64(ApplicationId);
			}
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int size = 0;
			if (Id != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(Id);
			}
			if (SrcIP.Length != 0)
			{
				size += 1 + CodedOutputStream.ComputeStringSize(SrcIP);
			}
			if (DestIP.Length != 0)
			{
				size += 1 + CodedOutputStream.ComputeStringSize(DestIP);
			}
			if (DestPort != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(DestPort);
			}
			if (Protocol.Length != 0)
			{
				size += 1 + CodedOutputStream.ComputeStringSize(Protocol);
			}
			if (FlowGroupType.Length != 0)
			{
				size += 1 + CodedOutputStream.ComputeStringSize(FlowGroupType);
			}
			if (CreatedOn != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(CreatedOn);
			}
			if (ModifiedOn != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(ModifiedOn);
			}
			if (ApplicationId != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(ApplicationId);
			}
			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(FlowGroup other)
		{
			if (other == null)
			{
				return;
			}
			if (other.Id != 0L)
			{
				Id = other.Id;
			}
			if (other.SrcIP.Length != 0)
			{
				SrcIP = other.SrcIP;
			}
			if (other.DestIP.Length != 0)
			{
				DestIP = other.DestIP;
			}
			if (other.DestPort != 0L)
			{
				DestPort = other.DestPort;
			}
			if (other.Protocol.Length != 0)
			{
				Protocol = other.Protocol;
			}
			if (other.FlowGroupType.Length != 0)
			{
				FlowGroupType = other.FlowGroupType;
			}
			if (other.CreatedOn != 0L)
			{
				CreatedOn = other.CreatedOn;
			}
			if (other.ModifiedOn != 0L)
			{
				ModifiedOn = other.ModifiedOn;
			}
			if (other.ApplicationId != 0L)
			{
				ApplicationId = other.ApplicationId;
			}
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalMergeFrom(ref ParseContext input)
		{
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				if ((tag & 7) == 4)
				{
					return;
				}
				switch (tag)
				{
					default:
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 16:
						Id = input.ReadInt64();
						break;
					case 26:
						SrcIP = input.ReadString();
						break;
					case 34:
						DestIP = input.ReadString();
						break;
					case 40:
						DestPort = input.ReadInt64();
						break;
					case 50:
						Protocol = input.ReadString();
						break;
					case 58:
						FlowGroupType = input.ReadString();
						break;
					case 64:
						CreatedOn = input.ReadInt64();
						break;
					case 72:
						ModifiedOn = input.ReadInt64();
						break;
					case 80:
						ApplicationId = input.ReadInt64();
						break;
				}
			}
		}
	}
}
