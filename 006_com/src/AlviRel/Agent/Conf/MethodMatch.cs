using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace AlviRel.Agent.Conf {
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class MethodMatch : IMessage<MethodMatch>, IMessage, IEquatable<MethodMatch>, IDeepCloneable<MethodMatch>, IBufferMessage {
        private static readonly MessageParser<MethodMatch> _parser = new MessageParser<MethodMatch>(() => new MethodMatch());

        private UnknownFieldSet _unknownFields;

        public const int NameMatchFieldNumber = 1;
        private StringMatch nameMatch_;
        public const int TypeMatchFieldNumber = 2;
        private MethodMatchType typeMatch_;
        public const int TransformationFieldNumber = 3;
        private MethodTransformation transformation_;

        public MethodMatch(string nameMatch, string interceptor, int contextId = -1) :
            this(new StringMatch(nameMatch), MethodMatchType.Signature, new MethodTransformation(interceptor, contextId)) { }

        public MethodMatch(string nameMatch, MethodMatchType typeMatch, string interceptor, int contextId = -1) :
            this(new StringMatch(nameMatch), typeMatch, new MethodTransformation(interceptor, contextId)) { }
        
        
        public MethodMatch(string nameMatch, MethodTransformation transformation) : 
            this(new StringMatch(nameMatch), MethodMatchType.Signature, transformation) { }
        
        public MethodMatch(string nameMatch, MethodMatchType typeMatch, MethodTransformation transformation) : 
            this(new StringMatch(nameMatch), typeMatch, transformation) { }
        
        public MethodMatch(string nameMatch, StringMatchType nameMatchType, 
            MethodMatchType typeMatch, MethodTransformation transformation) : 
            this(new StringMatch(nameMatch, nameMatchType), typeMatch, transformation) { }
        
        public MethodMatch(StringMatch nameMatch, MethodMatchType typeMatch,
            MethodTransformation transformation) : this() {
            TypeMatch = typeMatch;
            NameMatch = nameMatch;
            Transformation = transformation;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<MethodMatch> Parser {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            get { return ConfigurationProtocolBuffersReflection.Descriptor.MessageTypes[9]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MethodMatch() {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MethodMatch(MethodMatch other) : this() {
            nameMatch_ = other.nameMatch_ != null ? other.nameMatch_.Clone() : null;
            typeMatch_ = other.typeMatch_;
            transformation_ = other.transformation_ != null ? other.transformation_.Clone() : null;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MethodMatch Clone() {
            return new MethodMatch(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public StringMatch NameMatch {
            get { return nameMatch_; }
            set { nameMatch_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MethodMatchType TypeMatch {
            get { return typeMatch_; }
            set { typeMatch_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MethodTransformation Transformation {
            get { return transformation_; }
            set { transformation_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as MethodMatch);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(MethodMatch other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (!Equals(NameMatch, other.NameMatch)) return false;
            if (TypeMatch != other.TypeMatch) return false;
            if (!Equals(Transformation, other.Transformation)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (nameMatch_ != null) hash ^= NameMatch.GetHashCode();
            if (TypeMatch != default(MethodMatchType)) hash ^= TypeMatch.GetHashCode();
            if (transformation_ != null) hash ^= Transformation.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            if (nameMatch_ != null) {
                output.WriteRawTag(10);
                output.WriteMessage(NameMatch);
            }
            if (TypeMatch != default(MethodMatchType)) {
                output.WriteRawTag(16);
                output.WriteEnum((int) TypeMatch);
            }
            if (transformation_ != null) {
                output.WriteRawTag(26);
                output.WriteMessage(Transformation);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (nameMatch_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(NameMatch);
            }
            if (TypeMatch != default(MethodMatchType)) {
                size += 1 + CodedOutputStream.ComputeEnumSize((int) TypeMatch);
            }
            if (transformation_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(Transformation);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(MethodMatch other) {
            if (other == null) {
                return;
            }
            if (other.nameMatch_ != null) {
                if (nameMatch_ == null) {
                    NameMatch = new StringMatch();
                }
                NameMatch.MergeFrom(other.NameMatch);
            }
            if (other.TypeMatch != default(MethodMatchType)) {
                TypeMatch = other.TypeMatch;
            }
            if (other.transformation_ != null) {
                if (transformation_ == null) {
                    Transformation = new MethodTransformation();
                }
                Transformation.MergeFrom(other.Transformation);
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        if (nameMatch_ == null) {
                            NameMatch = new StringMatch();
                        }
                        input.ReadMessage(NameMatch);
                        break;
                    case 16:
                        TypeMatch = (MethodMatchType) input.ReadEnum();
                        break;
                    case 26:
                        if (transformation_ == null) {
                            Transformation = new MethodTransformation();
                        }
                        input.ReadMessage(Transformation);
                        break;
                }
            }
        }
    }
}
