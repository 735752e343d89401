/*
 * Holds two optional nested Threshold messages under field numbers 2 and 3, and converts them to
 * and from the protobuf binary format through the Google.Protobuf runtime. Reading goes through
 * Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, and writing goes through WriteTo
 * into InternalWriteTo. CalculateSize must predict exactly the bytes that InternalWriteTo emits. A
 * null Threshold means the field is absent, so it is skipped when writing, hashing and merging.
 * Tags the class does not handle are kept in _unknownFields and written back after the known
 * fields, so they survive a read and rewrite.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  /// <summary>
  ///SLA
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class SLA : pb::IMessage<SLA>, pb::IBufferMessage {
    /// <summary>
    /// Shared, stateless parser whose factory makes an empty SLA for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<SLA> _parser = new pb::MessageParser<SLA>(() => new SLA());
    /// <summary>
    /// Stays null until an unhandled tag is read or another message's unknown fields are merged in,
    /// so every use of it checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SLA> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Finds this message at position 54 in the file descriptor's message list, so the index must
      // follow the order in which that file declares its messages.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[54]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SLA() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SLA(SLA other) : this() {
      // Nested thresholds are cloned rather than shared, so changing a Threshold on the copy
      // leaves the source untouched, and a null stays null so absence is kept.
      averageResponseTimeThreshold_ = other.averageResponseTimeThreshold_ != null ? other.averageResponseTimeThreshold_.Clone() : null;
      errorsPerMinuteThreshold_ = other.errorsPerMinuteThreshold_ != null ? other.errorsPerMinuteThreshold_.Clone() : null;
      // Unknown fields are copied too, so a clone serializes to the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SLA Clone() {
      return new SLA(this);
    }

    /// <summary>Field number for the "averageResponseTimeThreshold" field.</summary>
    public const int AverageResponseTimeThresholdFieldNumber = 2;
    private global::Com.Ralbevel.Ee.Dto.Pb.Threshold averageResponseTimeThreshold_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.Threshold AverageResponseTimeThreshold {
      get { return averageResponseTimeThreshold_; }
      set {
        averageResponseTimeThreshold_ = value;
      }
    }

    /// <summary>Field number for the "errorsPerMinuteThreshold" field.</summary>
    public const int ErrorsPerMinuteThresholdFieldNumber = 3;
    private global::Com.Ralbevel.Ee.Dto.Pb.Threshold errorsPerMinuteThreshold_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.Threshold ErrorsPerMinuteThreshold {
      get { return errorsPerMinuteThreshold_; }
      set {
        errorsPerMinuteThreshold_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SLA);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SLA other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // A null Threshold never equals a set but empty one, because object.Equals(null, x) is false
      // for any non-null x, so an unset field and a default Threshold give unequal messages.
      if (!object.Equals(AverageResponseTimeThreshold, other.AverageResponseTimeThreshold)) return false;
      if (!object.Equals(ErrorsPerMinuteThreshold, other.ErrorsPerMinuteThreshold)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present part, while absent fields add nothing, which matches
      // Equals treating two nulls as equal.
      int hash = 1;
      if (averageResponseTimeThreshold_ != null) hash ^= AverageResponseTimeThreshold.GetHashCode();
      if (errorsPerMinuteThreshold_ != null) hash ^= ErrorsPerMinuteThreshold.GetHashCode();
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
      if (averageResponseTimeThreshold_ != null) {
        // Tag 18 is the field number shifted left three bits, combined with wire type 2
        // (length-delimited): 2 << 3 | 2 = 18. WriteMessage then adds the length prefix and the
        // body.
        output.WriteRawTag(18);
        output.WriteMessage(AverageResponseTimeThreshold);
      }
      if (errorsPerMinuteThreshold_ != null) {
        // Tag 26 is field 3 with wire type 2: 3 << 3 | 2 = 26.
        output.WriteRawTag(26);
        output.WriteMessage(ErrorsPerMinuteThreshold);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (averageResponseTimeThreshold_ != null) {
        // One byte goes to the tag, since 18 fits in a single varint byte, and ComputeMessageSize
        // adds the length prefix and body. If the Threshold serializes to 0 bytes, the field costs
        // 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AverageResponseTimeThreshold);
      }
      if (errorsPerMinuteThreshold_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ErrorsPerMinuteThreshold);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SLA other) {
      // A null source is ignored, leaving this message unchanged.
      if (other == null) {
        return;
      }
      if (other.averageResponseTimeThreshold_ != null) {
        // A fresh Threshold is created and merged into, instead of taking other's instance, so the
        // two messages do not share one nested object. When both sides are set, the fields are
        // merged rather than replaced.
        if (averageResponseTimeThreshold_ == null) {
          AverageResponseTimeThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.Threshold();
        }
        AverageResponseTimeThreshold.MergeFrom(other.AverageResponseTimeThreshold);
      }
      if (other.errorsPerMinuteThreshold_ != null) {
        if (errorsPerMinuteThreshold_ == null) {
          ErrorsPerMinuteThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.Threshold();
        }
        ErrorsPerMinuteThreshold.MergeFrom(other.ErrorsPerMinuteThreshold);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads until ReadTag returns 0 at the end of the input or of the current length limit.
      while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
        switch(tag) {
          default:
            // Any tag other than 18 or 26 is stored rather than dropped, so InternalWriteTo can
            // emit it again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 18: {
            // If tag 18 appears more than once, later occurrences are merged into the same
            // Threshold instead of replacing it.
            if (averageResponseTimeThreshold_ == null) {
              AverageResponseTimeThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.Threshold();
            }
            input.ReadMessage(AverageResponseTimeThreshold);
            break;
          }
          case 26: {
            if (errorsPerMinuteThreshold_ == null) {
              ErrorsPerMinuteThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.Threshold();
            }
            input.ReadMessage(ErrorsPerMinuteThreshold);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
