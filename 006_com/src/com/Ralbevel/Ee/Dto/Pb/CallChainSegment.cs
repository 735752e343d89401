using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Com.Ralbevel.Ee.Dto.Pb
{
	[DebuggerDisplay("{ToString(),nq}")]
	internal sealed class CallChainSegment : IMessage<CallChainSegment>, IMessage, IEquatable<CallChainSegment>, IDeepCloneable<CallChainSegment>, IBufferMessage
	{
		private static readonly MessageParser<CallChainSegment> _parser = new MessageParser<CallChainSegment>(() => new CallChainSegment());

		private UnknownFieldSet _unknownFields;

		public const int IdFieldNumber = 2;
		private long id_;

		public const int InterconnectFieldNumber = 3;
		private CallChainInterconnect interconnect_;

		public const int DirectionFieldNumber = 4;
		private string direction_ = "";

		public const int ApplicationIdFieldNumber = 5;
		private long applicationId_;

		public const int CreatedOnFieldNumber = 6;
		private long createdOn_;

		public const int ModifiedOnFieldNumber = 7;
		private long modifiedOn_;

		public const int UnmappedFieldNumber = 8;
		private bool unmapped_;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<CallChainSegment> Parser
		{
			get { return _parser; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor
		{
			get { return NetVizControllerConfigurationReflection.Descriptor.MessageTypes[6]; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor
		{
			get { return Descriptor; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public CallChainSegment()
		{
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public CallChainSegment(CallChainSegment other) : this()
		{
			id_ = other.id_;
			interconnect_ = other.interconnect_ != null ? other.interconnect_.Clone() : null;
			direction_ = other.direction_;
			applicationId_ = other.applicationId_;
			createdOn_ = other.createdOn_;
			modifiedOn_ = other.modifiedOn_;
			unmapped_ = other.unmapped_;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public CallChainSegment Clone()
		{
			return new CallChainSegment(this);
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
		public CallChainInterconnect Interconnect
		{
			get { return interconnect_; }
			set { interconnect_ = value; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public string Direction
		{
			get { return direction_; }
			set { direction_ = ProtoPreconditions.CheckNotNull(value, "value"); }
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
		public bool Unmapped
		{
			get { return unmapped_; }
			set { unmapped_ = value; }
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return Equals(other as CallChainSegment);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(CallChainSegment other)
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
			if (!object.Equals(Interconnect, other.Interconnect)) return false;
			if (Direction != other.Direction) return false;
			if (ApplicationId != other.ApplicationId) return false;
			if (CreatedOn != other.CreatedOn) return false;
			if (ModifiedOn != other.ModifiedOn) return false;
			if (Unmapped != other.Unmapped) return false;
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int hash = 1;
			if (Id != 0L) hash ^= Id.GetHashCode();
			if (interconnect_ != null) hash ^= Interconnect.GetHashCode();
			if (Direction.Length != 0) hash ^= Direction.GetHashCode();
			if (ApplicationId != 0L) hash ^= ApplicationId.GetHashCode();
			if (CreatedOn != 0L) hash ^= CreatedOn.GetHashCode();
			if (ModifiedOn != 0L) hash ^= ModifiedOn.GetHashCode();
			if (Unmapped) hash ^= Unmapped.GetHashCode();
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
			if (interconnect_ != null)
			{
				output.WriteRawTag(26);
				output.WriteMessage(Interconnect);
			}
			if (Direction.Length != 0)
			{
				output.WriteRawTag(34);
				output.WriteString(Direction);
			}
			if (ApplicationId != 0L)
			{
				output.WriteRawTag(40);
				output.WriteInt64(ApplicationId);
			}
			if (CreatedOn != 0L)
			{
				output.WriteRawTag(48);
				output.WriteInt64(CreatedOn);
			}
			if (ModifiedOn != 0L)
			{
				output.WriteRawTag(56);
				output.WriteInt64(ModifiedOn);
			}
			if (Unmapped)
			{
				output.WriteRawTag(64);
				output.WriteBool(Unmapped);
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
			if (interconnect_ != null)
			{
				size += 1 + CodedOutputStream.ComputeMessageSize(Interconnect);
			}
			if (Direction.Length != 0)
			{
				size += 1 + CodedOutputStream.ComputeStringSize(Direction);
			}
			if (ApplicationId != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(ApplicationId);
			}
			if (CreatedOn != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(CreatedOn);
			}
			if (ModifiedOn != 0L)
			{
				size += 1 + CodedOutputStream.ComputeInt64Size(ModifiedOn);
			}
			if (Unmapped)
			{
				size += 1 + 1;
			}
			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(CallChainSegment other)
		{
			if (other == null)
			{
				return;
			}
			if (other.Id != 0L)
			{
				Id = other.Id;
			}
			if (other.interconnect_ != null)
			{
				if (interconnect_ == null)
				{
					Interconnect = new CallChainInterconnect();
				}
				Interconnect.MergeFrom(other.Interconnect);
			}
			if (other.Direction.Length != 0)
			{
				Direction = other.Direction;
			}
			if (other.ApplicationId != 0L)
			{
				ApplicationId = other.ApplicationId;
			}
			if (other.CreatedOn != 0L)
			{
				CreatedOn = other.CreatedOn;
			}
			if (other.ModifiedOn != 0L)
			{
				ModifiedOn = other.ModifiedOn;
			}
			if (other.Unmapped)
			{
				Unmapped = other.Unmapped;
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
						if (interconnect_ == null)
						{
							Interconnect = new CallChainInterconnect();
						}
						input.ReadMessage(Interconnect);
						break;
					case 34:
						Direction = input.ReadString();
						break;
					case 40:
						ApplicationId = input.ReadInt64();
						break;
					case 48:
						CreatedOn = input.ReadInt64();
						break;
					case 56:
						ModifiedOn = input.ReadInt64();
						break;
					case 64:
						Unmapped = input.ReadBool();
						break;
				}
			}
		}
	}
}
