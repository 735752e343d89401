/*
 * Defines a protocol-buffers message tree for logging settings: a root LoggingConfiguration
 * holding repeated Channel and Target entries, where each Channel also holds plain excluded names
 * and repeated WildcardChannel entries. All four message classes share one life cycle. Parsing
 * enters through Parser or MergeFrom(CodedInputStream), which hand the buffer to
 * InternalMergeFrom; its tag switch fills known fields and keeps every other tag in
 * _unknownFields. Writing enters through WriteTo, which reaches InternalWriteTo, and CalculateSize
 * must predict exactly the bytes that method emits. Scalar fields treat zero or the empty string
 * as absent: such values are not written, not hashed and never overwrite anything in MergeFrom.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace AlviRel.Agent.Log
{
  #region Messages
  /// <summary>
  /// Root message: two independent lists, channels (field 1) and targets (field 2), with no scalar
  /// fields of its own. The debugger shows an instance through ToString, so a watch window displays
  /// its JSON form.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  internal sealed class LoggingConfiguration : pb::IMessage<LoggingConfiguration>, pb::IBufferMessage {
    /// <summary>
    /// One parser shared by every caller; its factory yields an empty instance, which the parser
    /// then fills through the same MergeFrom path used for merging.
    /// </summary>
    private static readonly pb::MessageParser<LoggingConfiguration> _parser = new pb::MessageParser<LoggingConfiguration>(() => new LoggingConfiguration());
    /// <summary>
    /// Holds every field whose tag InternalMergeFrom does not recognise. It stays null until the
    /// first such field arrives. InternalWriteTo writes it back after the known fields, so a
    /// parse-then-write round trip keeps data this class cannot read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<LoggingConfiguration> Parser { get { return _parser; } }
    
    /// <summary>
    /// Schema description of this message, used by reflection-based tools such as the JSON
    /// formatter behind ToString.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 of the file descriptor's message list belongs to this type. The nested types take
      // their descriptors from this one by position (Channel at 0, Target at 1), so these indices
      // must follow the schema's declaration order.
      get { return global::AlviRel.Agent.Log.LoggingConfigurationProtocolBuffersReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit interface form, so that code holding only an IMessage reaches the same descriptor
    /// as the static property.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public LoggingConfiguration() {
    }

    /// <summary>
    /// Deep copy. RepeatedField.Clone gives new lists, so later adds or removes on the copy do not
    /// touch the source, and the readonly list fields may be reassigned here because this is a
    /// constructor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public LoggingConfiguration(LoggingConfiguration other) : this() {
      channels_ = other.channels_.Clone();
      targets_ = other.targets_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns an independent copy built by the copy constructor, for use when a configuration must
    /// be changed without affecting the instance it came from.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public LoggingConfiguration Clone() {
      return new LoggingConfiguration(this);
    }

    /// <summary>Field number for the "channels" field.</summary>
    public const int ChannelsFieldNumber = 1;
    /// <summary>
    /// Codec for the channels list. Its tag 10 is the field number shifted left by three plus wire
    /// type 2 (length-delimited): (1 &lt;&lt; 3) | 2 = 10. The same value must appear as the case
    /// label in InternalMergeFrom, or entries would fall into the unknown fields.
    /// </summary>
    private static readonly pb::FieldCodec<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel> _repeated_channels_codec
        = pb::FieldCodec.ForMessage(10, global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel.Parser);
    /// <summary>
    /// The list is created once and has no setter, so Channels is never null. Callers change
    /// contents through the getter, and only the copy constructor replaces the list object.
    /// </summary>
    private readonly pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel> channels_ = new pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel> Channels {
      get { return channels_; }
    }

    /// <summary>Field number for the "targets" field.</summary>
    public const int TargetsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2: field 2, length-delimited, with each Target written as its own
    /// length-prefixed sub-message.
    /// </summary>
    private static readonly pb::FieldCodec<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Target> _repeated_targets_codec
        = pb::FieldCodec.ForMessage(18, global::AlviRel.Agent.Log.LoggingConfiguration.Types.Target.Parser);
    private readonly pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Target> targets_ = new pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Target>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Target> Targets {
      get { return targets_; }
    }

    /// <summary>
    /// The `as` cast turns any object of another type into null, which the typed overload reports
    /// as unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as LoggingConfiguration);
    }

    /// <summary>
    /// Value equality. The reference checks give quick answers for null and for self. The lists are
    /// then compared element by element in order, so the same channels in a different order are
    /// unequal. Unknown fields are compared last through the static object.Equals, which treats two
    /// nulls as equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(LoggingConfiguration other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!channels_.Equals(other.channels_)) return false;
      if(!targets_.Equals(other.targets_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in each part that Equals compares, so two instances that Equals accepts
    /// produce the same hash.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= channels_.GetHashCode();
      hash ^= targets_.GetHashCode();
      // A missing unknown-field set adds nothing, which matches Equals treating null against null
      // as equal.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Produces diagnostic JSON text for the message; this is also what the debugger display
    /// attribute shows.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public entry for serialising. WriteRawMessage routes back into InternalWriteTo through the
    /// IBufferMessage interface, so any field change must be made there.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes fields in ascending field-number order, then unknown fields. Each list element is
    /// written by its codec as tag, length and body. An empty list writes nothing, which a reader
    /// cannot tell apart from an absent field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      channels_.WriteTo(ref output, _repeated_channels_codec);
      targets_.WriteTo(ref output, _repeated_targets_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Byte count of what InternalWriteTo emits. Enclosing messages use this number as the length
    /// prefix, so the two methods must change together. For example, a root with one Target whose
    /// LogFile is "a.log" gives Target size 1 + 1 + 5 = 7, and root size 1 tag + 1 length + 7 = 9.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += channels_.CalculateSize(_repeated_channels_codec);
      size += targets_.CalculateSize(_repeated_targets_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another instance in by appending both of its lists after the current entries; nothing
    /// is deduplicated. Merging a root with 2 channels into one with 1 channel leaves 3. A null
    /// argument changes nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(LoggingConfiguration other) {
      if (other == null) {
        return;
      }
      channels_.Add(other.channels_);
      targets_.Add(other.targets_);
      // Unknown fields from both sides are combined rather than replaced, matching the append
      // behaviour of the lists.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads from a stream into this instance, adding to existing contents rather than clearing
    /// them first, so parsing into a non-empty instance accumulates entries.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, which marks the end of the input or of the current
    /// length-limited sub-message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and type 4 closes a group. Returning here
      // hands control back to the caller that is reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          // Unrecognised tags are preserved here. This includes a known field number arriving with
          // an unexpected wire type: tag 8, field 1 as a varint, lands here and not in channels_.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each occurrence of tag 10 appends one Channel parsed by Channel.Parser, so channels
          // split across the input are all collected in arrival order.
          case 10: {
            channels_.AddEntriesFrom(ref input, _repeated_channels_codec);
            break;
          }
          // Same for targets: each tag-18 occurrence adds one Target.
          case 18: {
            targets_.AddEntriesFrom(ref input, _repeated_targets_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the LoggingConfiguration message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static class Types {
      /// <summary>
      /// One channel entry: a name, a minimum log level, a string-operation code, a list of
      /// excluded channel names and a list of excluded wildcard entries.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public sealed class Channel : pb::IMessage<Channel>, pb::IBufferMessage {
        /// <summary>
        /// Shared parser. The root's channels codec uses it to build each list element.
        /// </summary>
        private static readonly pb::MessageParser<Channel> _parser = new pb::MessageParser<Channel>(() => new Channel());
        /// <summary>
        /// Unrecognised fields of this entry are kept here and written back after the known fields,
        /// the same as in the root.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<Channel> Parser { get { return _parser; } }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Channel is nested type 0 of the root descriptor; Target uses index 1.
          get { return global::AlviRel.Agent.Log.LoggingConfiguration.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Channel() {
        }

        /// <summary>
        /// String fields can share the reference because .NET strings are immutable, while both
        /// lists are cloned so the copy can be edited on its own.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Channel(Channel other) : this() {
          channelName_ = other.channelName_;
          minLogLevel_ = other.minLogLevel_;
          stringOperation_ = other.stringOperation_;
          excludedChannels_ = other.excludedChannels_.Clone();
          excludedWildcardChannels_ = other.excludedWildcardChannels_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Channel Clone() {
          return new Channel(this);
        }

        /// <summary>Field number for the "channelName" field.</summary>
        public const int ChannelNameFieldNumber = 1;
        /// <summary>
        /// Starts as the empty string, and the setter refuses null, so the `.Length` checks in
        /// hashing, writing and merging never meet a null.
        /// </summary>
        private string channelName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string ChannelName {
          get { return channelName_; }
          set {
            // CheckNotNull throws ArgumentNullException for null, so callers wanting "no name"
            // must assign "" instead.
            channelName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "minLogLevel" field.</summary>
        public const int MinLogLevelFieldNumber = 2;
        /// <summary>
        /// Plain uint with no range check on the setter. A value of 0 is not written, so on the
        /// wire it cannot be told apart from an unset level.
        /// </summary>
        private uint minLogLevel_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint MinLogLevel {
          get { return minLogLevel_; }
          set {
            minLogLevel_ = value;
          }
        }

        /// <summary>Field number for the "stringOperation" field.</summary>
        public const int StringOperationFieldNumber = 3;
        /// <summary>
        /// Any uint is accepted unchecked. As with MinLogLevel, 0 means absent and is skipped when
        /// writing and merging.
        /// </summary>
        private uint stringOperation_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public uint StringOperation {
          get { return stringOperation_; }
          set {
            stringOperation_ = value;
          }
        }

        /// <summary>Field number for the "excludedChannels" field.</summary>
        public const int ExcludedChannelsFieldNumber = 4;
        /// <summary>
        /// Tag 34 is (4 &lt;&lt; 3) | 2. Each excluded name is written as its own tag-length-bytes
        /// record, not as one packed block.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_excludedChannels_codec
            = pb::FieldCodec.ForString(34);
        /// <summary>
        /// Created once with no setter, so ExcludedChannels is never null; callers add or remove
        /// names through the getter.
        /// </summary>
        private readonly pbc::RepeatedField<string> excludedChannels_ = new pbc::RepeatedField<string>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public pbc::RepeatedField<string> ExcludedChannels {
          get { return excludedChannels_; }
        }

        /// <summary>Field number for the "excludedWildcardChannels" field.</summary>
        public const int ExcludedWildcardChannelsFieldNumber = 5;
        /// <summary>
        /// Tag 42 is (5 &lt;&lt; 3) | 2, with each WildcardChannel written as a length-prefixed
        /// sub-message parsed back by WildcardChannel.Parser.
        /// </summary>
        private static readonly pb::FieldCodec<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel.Types.WildcardChannel> _repeated_excludedWildcardChannels_codec
            = pb::FieldCodec.ForMessage(42, global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel.Types.WildcardChannel.Parser);
        private readonly pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel.Types.WildcardChannel> excludedWildcardChannels_ = new pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel.Types.WildcardChannel>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public pbc::RepeatedField<global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel.Types.WildcardChannel> ExcludedWildcardChannels {
          get { return excludedWildcardChannels_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as Channel);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Channel other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // String != is an ordinal comparison, so names differing only in letter case are
          // unequal.
          if (ChannelName != other.ChannelName) return false;
          if (MinLogLevel != other.MinLogLevel) return false;
          if (StringOperation != other.StringOperation) return false;
          // Both lists must match element by element in order for the entries to be equal.
          if(!excludedChannels_.Equals(other.excludedChannels_)) return false;
          if(!excludedWildcardChannels_.Equals(other.excludedWildcardChannels_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Zero and empty values are skipped, so a default field contributes nothing and the hash
          // still matches Equals.
          if (ChannelName.Length != 0) hash ^= ChannelName.GetHashCode();
          if (MinLogLevel != 0) hash ^= MinLogLevel.GetHashCode();
          if (StringOperation != 0) hash ^= StringOperation.GetHashCode();
          hash ^= excludedChannels_.GetHashCode();
          hash ^= excludedWildcardChannels_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Scalars are written only when non-default. Tag 10 carries the name. Tag 16, (2 << 3) |
          // 0, is a varint: MinLogLevel 3 becomes the two bytes 16, 3.
          if (ChannelName.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(ChannelName);
          }
          if (MinLogLevel != 0) {
            output.WriteRawTag(16);
            output.WriteUInt32(MinLogLevel);
          }
          if (StringOperation != 0) {
            // Tag 24 is (3 << 3) | 0, field 3 as a varint.
            output.WriteRawTag(24);
            output.WriteUInt32(StringOperation);
          }
          // Lists follow the scalars in field-number order, then unknown fields.
          excludedChannels_.WriteTo(ref output, _repeated_excludedChannels_codec);
          excludedWildcardChannels_.WriteTo(ref output, _repeated_excludedWildcardChannels_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (ChannelName.Length != 0) {
            // The leading 1 is the tag byte; every tag here is below 128, so it fits in one varint
            // byte. ComputeStringSize adds the length prefix and the UTF-8 bytes: "net" gives 1 +
            // 1 + 3 = 5.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelName);
          }
          if (MinLogLevel != 0) {
            // Varint size grows with the value: 3 takes 1 byte and 300 takes 2, so this field
            // costs 2 or 3 bytes in those cases.
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MinLogLevel);
          }
          if (StringOperation != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(StringOperation);
          }
          // List sizes come from the same codecs used in InternalWriteTo, so per-element tags and
          // length prefixes are already counted.
          size += excludedChannels_.CalculateSize(_repeated_excludedChannels_codec);
          size += excludedWildcardChannels_.CalculateSize(_repeated_excludedWildcardChannels_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Non-default scalars from the other entry overwrite this one's, and lists are appended.
        /// MinLogLevel 3 merged with 0 stays 3, while 3 merged with 5 becomes 5; merging can never
        /// reset a field to 0 or "".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Channel other) {
          if (other == null) {
            return;
          }
          if (other.ChannelName.Length != 0) {
            // Assigned through the setter, whose null check always passes here because
            // other.ChannelName is never null.
            ChannelName = other.ChannelName;
          }
          if (other.MinLogLevel != 0) {
            MinLogLevel = other.MinLogLevel;
          }
          if (other.StringOperation != 0) {
            StringOperation = other.StringOperation;
          }
          // Excluded names are appended as-is, so a name present on both sides appears twice.
          excludedChannels_.Add(other.excludedChannels_);
          excludedWildcardChannels_.Add(other.excludedWildcardChannels_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Merges stream contents into this entry; scalars read from the stream replace current
          // values and lists grow.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Loops until ReadTag returns 0 at the end of this entry's length-limited bytes.
          while ((tag = input.ReadTag()) != 0) {
            // Wire type 4 ends a group; the enclosing reader takes over from here.
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch (tag) {
              default:
                // Tags other than 10, 16, 24, 34 and 42 go to the unknown-field set, so newer
                // fields survive a round trip through this class.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // If the same scalar tag appears twice, the later value replaces the earlier one.
                ChannelName = input.ReadString();
                break;
              }
              case 16: {
                MinLogLevel = input.ReadUInt32();
                break;
              }
              case 24: {
                StringOperation = input.ReadUInt32();
                break;
              }
              case 34: {
                // Each tag-34 record adds one name, in arrival order.
                excludedChannels_.AddEntriesFrom(ref input, _repeated_excludedChannels_codec);
                break;
              }
              case 42: {
                // Each tag-42 record adds one WildcardChannel parsed from its length-prefixed
                // bytes.
                excludedWildcardChannels_.AddEntriesFrom(ref input, _repeated_excludedWildcardChannels_codec);
                break;
              }
            }
          }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the Channel message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static class Types {
          /// <summary>
          /// A name paired with a string-operation code, used as the element type of
          /// Channel.ExcludedWildcardChannels.
          /// </summary>
          [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
          [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
          public sealed class WildcardChannel : pb::IMessage<WildcardChannel>, pb::IBufferMessage {
            /// <summary>
            /// Used by the tag-42 codec in Channel to build each wildcard entry.
            /// </summary>
            private static readonly pb::MessageParser<WildcardChannel> _parser = new pb::MessageParser<WildcardChannel>(() => new WildcardChannel());
            private pb::UnknownFieldSet _unknownFields;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public static pb::MessageParser<WildcardChannel> Parser { get { return _parser; } }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public static pbr::MessageDescriptor Descriptor {
              // WildcardChannel is nested type 0 under the Channel descriptor.
              get { return global::AlviRel.Agent.Log.LoggingConfiguration.Types.Channel.Descriptor.NestedTypes[0]; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
              get { return Descriptor; }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public WildcardChannel() {
            }

            /// <summary>
            /// Only two scalars and unknown fields are copied; the string is shared because strings
            /// are immutable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public WildcardChannel(WildcardChannel other) : this() {
              channelName_ = other.channelName_;
              stringOperation_ = other.stringOperation_;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public WildcardChannel Clone() {
              return new WildcardChannel(this);
            }

            /// <summary>Field number for the "channelName" field.</summary>
            public const int ChannelNameFieldNumber = 1;
            /// <summary>
            /// Defaults to "" and the setter rejects null, keeping the Length checks below
            /// null-free.
            /// </summary>
            private string channelName_ = "";
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public string ChannelName {
              get { return channelName_; }
              set {
                channelName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
              }
            }

            /// <summary>Field number for the "stringOperation" field.</summary>
            public const int StringOperationFieldNumber = 2;
            /// <summary>
            /// Any uint is accepted; 0 counts as absent when writing, hashing and merging.
            /// </summary>
            private uint stringOperation_;
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public uint StringOperation {
              get { return stringOperation_; }
              set {
                stringOperation_ = value;
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public override bool Equals(object other) {
              return Equals(other as WildcardChannel);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public bool Equals(WildcardChannel other) {
              if (ReferenceEquals(other, null)) {
                return false;
              }
              if (ReferenceEquals(other, this)) {
                return true;
              }
              // Ordinal, case-sensitive name comparison, then the operation code, then unknown
              // fields.
              if (ChannelName != other.ChannelName) return false;
              if (StringOperation != other.StringOperation) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public override int GetHashCode() {
              // Same pattern as Channel: only non-default values are XORed into a starting value
              // of 1.
              int hash = 1;
              if (ChannelName.Length != 0) hash ^= ChannelName.GetHashCode();
              if (StringOperation != 0) hash ^= StringOperation.GetHashCode();
              if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public override string ToString() {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output) {
              output.WriteRawMessage(this);
            }

            /// <summary>
            /// Tag 10 is the name, length-delimited; tag 16 is the operation code as a varint.
            /// Defaults are omitted, so an all-default entry writes zero bytes plus any unknown
            /// fields.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
              if (ChannelName.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(ChannelName);
              }
              if (StringOperation != 0) {
                output.WriteRawTag(16);
                output.WriteUInt32(StringOperation);
              }
              if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
              }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public int CalculateSize() {
              // Must agree with InternalWriteTo, because Channel uses this size as the length
              // prefix of each wildcard record. Name "a*" with operation 1 gives (1 + 1 + 2) + (1
              // + 1) = 6.
              int size = 0;
              if (ChannelName.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelName);
              }
              if (StringOperation != 0) {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(StringOperation);
              }
              if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            /// <summary>
            /// Non-empty name and non-zero operation code replace the current values; defaults on
            /// the other side leave this entry unchanged.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public void MergeFrom(WildcardChannel other) {
              if (other == null) {
                return;
              }
              if (other.ChannelName.Length != 0) {
                ChannelName = other.ChannelName;
              }
              if (other.StringOperation != 0) {
                StringOperation = other.StringOperation;
              }
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input) {
              input.ReadRawMessage(this);
            }

            /// <summary>
            /// Reads tags 10 and 16 into the two fields; a repeated tag leaves the last value, and
            /// anything else goes to unknown fields.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
              uint tag;
              while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                  // Abort on any end group tag.
                  return;
                }
                switch (tag) {
                  default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                  case 10: {
                    ChannelName = input.ReadString();
                    break;
                  }
                  case 16: {
                    StringOperation = input.ReadUInt32();
                    break;
                  }
                }
              }
            }

          }

        }
        #endregion
      }

      /// <summary>
      /// Output destination entry: a log file name and a log directory, both plain strings.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public sealed class Target : pb::IMessage<Target>, pb::IBufferMessage {
        /// <summary>
        /// Used by the root's targets codec to build each Target element.
        /// </summary>
        private static readonly pb::MessageParser<Target> _parser = new pb::MessageParser<Target>(() => new Target());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<Target> Parser { get { return _parser; } }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Target is nested type 1 of the root descriptor, after Channel at 0.
          get { return global::AlviRel.Agent.Log.LoggingConfiguration.Descriptor.NestedTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Target() {
        }

        /// <summary>
        /// Both fields are strings, so sharing the references is enough to make an independent
        /// copy.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Target(Target other) : this() {
          logFile_ = other.logFile_;
          logDirectory_ = other.logDirectory_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public Target Clone() {
          return new Target(this);
        }

        /// <summary>Field number for the "logFile" field.</summary>
        public const int LogFileFieldNumber = 1;
        /// <summary>
        /// Defaults to "", and the setter below rejects null. An empty value is not written, so a
        /// reader sees it as unset.
        /// </summary>
        private string logFile_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string LogFile {
          get { return logFile_; }
          set {
            logFile_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "logDirectory" field.</summary>
        public const int LogDirectoryFieldNumber = 2;
        /// <summary>
        /// Same rule: defaults to "", refuses null, and is omitted from the output when empty.
        /// </summary>
        private string logDirectory_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public string LogDirectory {
          get { return logDirectory_; }
          set {
            logDirectory_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as Target);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(Target other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The two strings are compared ordinally and case-sensitively, so paths differing only
          // in letter case count as different targets.
          if (LogFile != other.LogFile) return false;
          if (LogDirectory != other.LogDirectory) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Empty strings are skipped, keeping the hash consistent with Equals for default values.
          if (LogFile.Length != 0) hash ^= LogFile.GetHashCode();
          if (LogDirectory.Length != 0) hash ^= LogDirectory.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Tag 10 carries LogFile; tag 18, (2 << 3) | 2, carries LogDirectory. Each is written
          // only when non-empty.
          if (LogFile.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(LogFile);
          }
          if (LogDirectory.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(LogDirectory);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
          // LogFile "a.log" with LogDirectory "logs" gives (1 + 1 + 5) + (1 + 1 + 4) = 13 bytes,
          // the length prefix the root writes before this Target.
          int size = 0;
          if (LogFile.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(LogFile);
          }
          if (LogDirectory.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(LogDirectory);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        /// <summary>
        /// Non-empty strings from the other target replace this one's, so merging cannot clear a
        /// path back to "".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(Target other) {
          if (other == null) {
            return;
          }
          if (other.LogFile.Length != 0) {
            LogFile = other.LogFile;
          }
          if (other.LogDirectory.Length != 0) {
            LogDirectory = other.LogDirectory;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          // Reads tags 10 and 18 into the two paths; a later occurrence replaces an earlier one,
          // and other tags go to the unknown-field set.
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            if ((tag & 7) == 4) {
              // Abort on any end group tag.
              return;
            }
            switch (tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                LogFile = input.ReadString();
                break;
              }
              case 18: {
                LogDirectory = input.ReadString();
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }

  #endregion

}

#endregion Designer generated code
