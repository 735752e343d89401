/*
 * Holds one profiler type filter as a protobuf-net message: a StringMatch pattern, the kind of
 * item it applies to, and two flags. It is built either from a parsed Types.ProfilerTypeFilter or
 * directly from explicit values; the parameterless constructor is what the serializer uses. When
 * built from a parsed filter, each source value is applied only when it parses or is marked as
 * specified, and everything else keeps its field default.
 */
using System;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
    [Serializable, ProtoContract(Name = "FilterConfiguration")]
    public class FilterConfiguration : IExtensible
    {
        public FilterConfiguration(Types.ProfilerTypeFilter filter)
        {
            // ParseFilterOnType returns null when the text does not parse, and in that case
            // on_type keeps its field default.
            FilterOnType? filterOnType = DotNetTypes.ParseFilterOnType(filter.filterontype);
            if (filterOnType != null) { this.on_type = (FilterOnType)filterOnType; }
            StringMatchType matchType = StringMatchType.REGEX;    // Default value if not set
            StringMatchType? match = DotNetTypes.ParseStringMatchType(filter.filtermatchtype);
            if (match != null) { matchType = (StringMatchType)match; }
            // on_type has to be settled before this call, because the prefix and suffix stripping
            // depends on that type. The stripped text, not filter.text itself, becomes the match
            // pattern.
            string text = DotNetTypes.GetTextRemovingPrefixesAndSuffixes(filter.text, this.on_type);
            this._match = new StringMatch(text, matchType);
            // Both flags are copied only when their Specified companion is set, so an absent
            // explicit value leaves the initializer's true in place.
            if (filter.includefunctionifruleappliesSpecified) { this.include_function_if_rule_applies = filter.includefunctionifruleapplies; }
            if (filter.explicitSpecified) { this.@explicit = filter.@explicit; }
        }

        public FilterConfiguration(String text, FilterOnType onType, StringMatchType matchType, bool shouldIncludeFunctionIfRuleApplies, bool @explicit)
        {
            this._match = new StringMatch(text, matchType);
            this.on_type = onType;
            this.include_function_if_rule_applies = shouldIncludeFunctionIfRuleApplies;
            this.@explicit = @explicit;
        }

        public FilterConfiguration()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "match", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch match
        {
            get { return _match; }
            set { _match = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "on_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(FilterOnType.FUNCTION)]
        public FilterOnType on_type
        {
            get { return _on_type; }
            set { _on_type = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "include_function_if_rule_applies", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool include_function_if_rule_applies
        {
            get { return _include_function_if_rule_applies; }
            set { _include_function_if_rule_applies = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "explicit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(true)]
        public bool @explicit
        {
            get { return _explicit; }
            set { _explicit = value; }
        }

        /// <summary>
        /// Gives protobuf-net storage for fields it does not recognise, so those fields survive
        /// being read and written back.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Initialized to true to agree with DefaultValue(true). protobuf-net skips writing a value
        /// equal to its declared default, and on reading a missing field this initializer stays in
        /// place.
        /// </summary>
        private bool _explicit = true;
        private StringMatch _match;
        private FilterOnType _on_type;
        private bool _include_function_if_rule_applies;
        private IExtension extensionObject;
    }
}
