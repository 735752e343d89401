/*
 * Pairs a method name pattern and a match kind with the transformation to apply, as a protobuf-net
 * contract. The convenience constructors all funnel into the one taking a StringMatch, wrapping a
 * plain name in a StringMatch. Where only an interceptor name is given, they also build a
 * single-interceptor MethodTransformation with that context id.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using AlviRel.Agent.Conf.Types;

namespace AlviRel.Agent.Conf
{
    [Serializable()]
    [ProtoContract(Name = @"MethodMatch")]
    public class MethodMatch : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Overloads that take no MethodMatchType use SIGNATURE. The parameterless constructor, and
        /// a message read without field 2, get NAME from the field default instead.
        /// </summary>
        public MethodMatch(String nameMatch, String interceptor, int contextId = -1)
            : this(new StringMatch(nameMatch), MethodMatchType.SIGNATURE, new MethodTransformation(interceptor, contextId))
        { }

        public MethodMatch(string nameMatch, MethodMatchType typeMatch, String interceptor, int contextId = -1)
            : this(new StringMatch(nameMatch), typeMatch, new MethodTransformation(interceptor, contextId))
        { }

        public MethodMatch(String nameMatch, MethodTransformation transformation)
            : this(new StringMatch(nameMatch), MethodMatchType.SIGNATURE, transformation)
        { }

        public MethodMatch(String nameMatch, MethodMatchType typeMatch, MethodTransformation transformation)
            : this(new StringMatch(nameMatch), typeMatch, transformation)
        { }

        /// <summary>
        /// Only this overload passes a StringMatchType; the others use the single-argument
        /// StringMatch constructor.
        /// </summary>
        public MethodMatch(String nameMatch, StringMatchType nameMatchType, MethodMatchType typeMatch, MethodTransformation transformation)
            : this(new StringMatch(nameMatch, nameMatchType), typeMatch, transformation)
        { }

        /// <summary>
        /// Stores the references as given; null arguments are accepted and kept.
        /// </summary>
        public MethodMatch(StringMatch nameMatch, MethodMatchType typeMatch, MethodTransformation transformation)
        {
            type_match = typeMatch;
            name_match = nameMatch;
            this.transformation = transformation;
        }

        public MethodMatch()
        {
        }

        /// <summary>
        /// Field numbers 1 to 3 fix the wire layout. name_match and transformation are nested
        /// messages and stay null when absent.
        /// </summary>
        private StringMatch _name_match = null;
        [ProtoMember(1, IsRequired = false, Name = @"name_match", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public StringMatch name_match
        {
            get { return _name_match; }
            set { _name_match = value; }
        }

        private MethodMatchType _type_match = MethodMatchType.NAME;
        [ProtoMember(2, IsRequired = false, Name = @"type_match", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [DefaultValue(MethodMatchType.NAME)]
        public MethodMatchType type_match
        {
            get { return _type_match; }
            set { _type_match = value; }
        }

        private MethodTransformation _transformation = null;
        [ProtoMember(3, IsRequired = false, Name = @"transformation", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue(null)]
        public MethodTransformation transformation
        {
            get { return _transformation; }
            set { _transformation = value; }
        }

        /// <summary>
        /// Keeps undeclared wire fields, so a read and re-write does not drop them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
