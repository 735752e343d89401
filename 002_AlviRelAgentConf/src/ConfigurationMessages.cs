/*
 * Defines the protobuf-net message classes for the agent's configuration, covering string
 * matching, event-log-trace rules and settings, coordinator, crash-reporting, process-monitor and
 * dump settings, and a last-updated stamp. Each class keeps its values in private fields behind
 * properties tagged with wire field numbers, and carries an extension object so that fields it
 * does not declare survive a read and re-write. StringMatch is the one class with behaviour:
 * MatchString tests an input against the configured text, regex or list, and Equals compares two
 * matchers by the fields their mode actually uses.
 */
using ProtoBuf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Web;
namespace AlviRel.Agent.Conf
{
    [Serializable, ProtoContract(Name = "StringMatch")]
    public class StringMatch : IExtensible
    {
        /// <summary>
        /// Read by MatchString to choose the comparison, so a change here changes which of text or
        /// list is consulted.
        /// </summary>
        private StringMatchType _match_type;

        private bool _inverse;

        /// <summary>
        /// Holds wire fields that this class does not declare, created on demand by the IExtensible
        /// accessor.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Compiled once from text on the first REGEX match and reused afterwards, so a later
        /// change to text is not seen by MatchString on this instance.
        /// </summary>
        private Regex _regex;

        /// <summary>
        /// Set built once from list on the first IN_LIST match, with null values because only the
        /// keys matter; items added to list afterwards are not seen by MatchString.
        /// </summary>
        private Dictionary<string, object> _listDictionary;

        /// <summary>
        /// Get-only and created in every constructor, so deserialization fills this existing list
        /// rather than assigning a new one.
        /// </summary>
        private readonly List<string> _list;

        private string _text;

        [DefaultValue(""), ProtoMember(1, IsRequired = false, Name = "text", DataFormat = DataFormat.Default)]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// Used only by the IN_LIST mode and by Equals for that mode.
        /// </summary>
        [ProtoMember(2, Name = "list", DataFormat = DataFormat.Default)]
        public List<string> list
        {
            get
            {
                return this._list;
            }
        }

        /// <summary>
        /// The DefaultValue attribute tells protobuf-net which value it may omit when writing, so
        /// it must agree with the value a fresh object actually holds.
        /// </summary>
        [DefaultValue(StringMatchType.STARTS_WITH), ProtoMember(3, IsRequired = false, Name = "match_type", DataFormat = DataFormat.TwosComplement)]
        public StringMatchType match_type
        {
            get
            {
                return this._match_type;
            }
            set
            {
                this._match_type = value;
            }
        }

        /// <summary>
        /// When true, MatchString returns the negation of the chosen test.
        /// </summary>
        [DefaultValue(false), ProtoMember(4, IsRequired = false, Name = "inverse", DataFormat = DataFormat.Default)]
        public bool inverse
        {
            get
            {
                return this._inverse;
            }
            set
            {
                this._inverse = value;
            }
        }

        /// <summary>
        /// Lets protobuf-net lazily create the store for unknown fields when createIfMissing is
        /// true, and return the existing one or null otherwise.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Starts with empty text and an empty list; match_type and inverse keep their field
        /// defaults.
        /// </summary>
        public StringMatch()
        {
            this._text = "";
            this._list = new List<string>();
        }

        /// <summary>
        /// A matcher built from text alone compares for exact equality.
        /// </summary>
        public StringMatch(string text)
            : this(text, StringMatchType.EQUALS)
        {
        }

        /// <summary>
        /// The empty-string assignment is immediately replaced by the text argument; inverse stays
        /// false.
        /// </summary>
        public StringMatch(string text, StringMatchType matchType)
        {
            this._text = "";
            this._list = new List<string>();
            this._text = text;
            this._match_type = matchType;
        }

        /// <summary>
        /// Computes the raw test for the current mode, then XORs it with inverse. Example: text
        /// "ab", STARTS_WITH, inverse true and input "abc" give a raw true and a result of false. A
        /// match_type outside the listed cases leaves the raw test false, so the result equals
        /// inverse. A null inputText throws in every mode but EQUALS.
        /// </summary>
        public bool MatchString(string inputText)
        {
            bool flag = false;
            switch (this.match_type)
            {
                case StringMatchType.STARTS_WITH:
                    // An empty text matches every input here and in ENDS_WITH and CONTAINS, since
                    // any string starts with, ends with and contains "".
                    flag = inputText.StartsWith(this.text);
                    break;
                case StringMatchType.ENDS_WITH:
                    flag = inputText.EndsWith(this.text);
                    break;
                case StringMatchType.CONTAINS:
                    flag = inputText.Contains(this.text);
                    break;
                case StringMatchType.EQUALS:
                    // The static string.Equals tolerates nulls on either side and compares
                    // ordinally.
                    flag = string.Equals(inputText, this.text);
                    break;
                case StringMatchType.REGEX:
                    // Lazy build means an invalid pattern throws only when the first REGEX match
                    // is attempted, not when text is set.
                    if (this._regex == null)
                    {
                        this._regex = new Regex(this.text);
                    }
                    flag = this._regex.IsMatch(inputText);
                    break;
                case StringMatchType.IN_LIST:
                    {
                        if (this._listDictionary == null)
                        {
                            this._listDictionary = new Dictionary<string, object>();
                            // Indexer assignment rather than Add, so duplicate entries in list
                            // collapse into one key instead of throwing.
                            foreach (string current in this._list)
                            {
                                this._listDictionary[current] = null;
                            }
                        }
                        flag = this._listDictionary.ContainsKey(inputText);
                        break;
                    }
                case StringMatchType.NOT_EMPTY:
                    // Ignores text entirely; only the input's length counts.
                    flag = (inputText.Length > 0);
                    break;
            }
            // XOR: inverse false passes the raw result through, inverse true flips it.
            return this.inverse != flag;
        }

        /// <summary>
        /// Two matchers are equal only with the same mode and inverse flag, and then only the data
        /// their mode uses is compared, so differing text on IN_LIST or NOT_EMPTY matchers does not
        /// make them unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            StringMatch stringMatch = obj as StringMatch;
            if (stringMatch == null)
            {
                return false;
            }
            if (stringMatch.match_type != this.match_type)
            {
                return false;
            }
            if (stringMatch.inverse != this.inverse)
            {
                return false;
            }
            switch (this.match_type)
            {
                case StringMatchType.STARTS_WITH:
                case StringMatchType.ENDS_WITH:
                case StringMatchType.CONTAINS:
                    return string.Equals(stringMatch.text, this.text);
                case StringMatchType.EQUALS:
                    return string.Equals(stringMatch.text, this.text);
                case StringMatchType.REGEX:
                    return string.Equals(stringMatch.text, this.text);
                case StringMatchType.IN_LIST:
                    // SequenceEqual is order-sensitive, so lists with the same items in a
                    // different order compare unequal even though they match the same inputs.
                    return stringMatch.list.SequenceEqual(this.list);
                case StringMatchType.NOT_EMPTY:
                    // NOT_EMPTY uses neither text nor list, so mode and inverse alone decide
                    // equality.
                    return true;
            }
            // Reached only for a match_type outside the listed cases, which never compares equal.
            return false;
        }
    }
    /// <summary>
    /// One rule for event-log tracing: which kind of item it matches on, the string comparison to
    /// apply to text, and the action it stands for.
    /// </summary>
    [Serializable, ProtoContract(Name = "ELTRule")]
    public class ELTRule : IExtensible
    {
        private StringMatchType _match_op;

        private FilterAction _rule_type;

        private FilterOnType _match_type;

        private IExtension extensionObject;

        private string _text;

        /// <summary>
        /// TwosComplement writes enums as plain varints on the wire; field numbers 1 to 4 must
        /// match the sender's schema.
        /// </summary>
        [DefaultValue(FilterOnType.FUNCTION), ProtoMember(1, IsRequired = false, Name = "match_type", DataFormat = DataFormat.TwosComplement)]
        public FilterOnType match_type
        {
            get
            {
                return this._match_type;
            }
            set
            {
                this._match_type = value;
            }
        }

        [DefaultValue(StringMatchType.EQUALS), ProtoMember(2, IsRequired = false, Name = "match_op", DataFormat = DataFormat.TwosComplement)]
        public StringMatchType match_op
        {
            get
            {
                return this._match_op;
            }
            set
            {
                this._match_op = value;
            }
        }

        [ProtoMember(3, IsRequired = false, Name = "rule_type", DataFormat = DataFormat.TwosComplement), DefaultValue(FilterAction.TRIGGER)]
        public FilterAction rule_type
        {
            get
            {
                return this._rule_type;
            }
            set
            {
                this._rule_type = value;
            }
        }

        [DefaultValue(""), ProtoMember(4, IsRequired = false, Name = "text", DataFormat = DataFormat.Default)]
        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Sets match_op and rule_type to the same values their DefaultValue attributes declare, so
        /// values omitted on the wire read back the same; match_type keeps its field default.
        /// </summary>
        public ELTRule()
        {
            this._match_op = StringMatchType.EQUALS;
            this._rule_type = FilterAction.TRIGGER;
            this._text = "";
        }
    }
    /// <summary>
    /// Settings for event-log tracing: a flag, a log path, two integer timing values and the
    /// ordered list of rules.
    /// </summary>
    [Serializable, ProtoContract(Name = "ELTConfiguration")]
    public class ELTConfiguration : IExtensible
    {
        private bool _use_instrumentor_triggers;

        private int _delay;

        private int _duration;

        private IExtension extensionObject;

        /// <summary>
        /// Get-only and created in the constructor so protobuf-net appends deserialized rules into
        /// it.
        /// </summary>
        private readonly List<ELTRule> _rules;

        private string _log_path;

        [DefaultValue(false), ProtoMember(1, IsRequired = false, Name = "use_instrumentor_triggers", DataFormat = DataFormat.Default)]
        public bool use_instrumentor_triggers
        {
            get
            {
                return this._use_instrumentor_triggers;
            }
            set
            {
                this._use_instrumentor_triggers = value;
            }
        }

        [DefaultValue(""), ProtoMember(2, IsRequired = false, Name = "log_path", DataFormat = DataFormat.Default)]
        public string log_path
        {
            get
            {
                return this._log_path;
            }
            set
            {
                this._log_path = value;
            }
        }

        /// <summary>
        /// A negative value is encoded by TwosComplement as a full ten-byte varint; zero is the
        /// default and is omitted when written.
        /// </summary>
        [DefaultValue(0), ProtoMember(3, IsRequired = false, Name = "delay", DataFormat = DataFormat.TwosComplement)]
        public int delay
        {
            get
            {
                return this._delay;
            }
            set
            {
                this._delay = value;
            }
        }

        [ProtoMember(4, IsRequired = false, Name = "duration", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int duration
        {
            get
            {
                return this._duration;
            }
            set
            {
                this._duration = value;
            }
        }

        [ProtoMember(5, Name = "rules", DataFormat = DataFormat.Default)]
        public List<ELTRule> rules
        {
            get
            {
                return this._rules;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Only log_path and rules need setting here; the flag and integers keep their zero
        /// defaults.
        /// </summary>
        public ELTConfiguration()
        {
            this._log_path = "";
            this._rules = new List<ELTRule>();
        }
    }
    /// <summary>
    /// Groups two nested configuration messages; either stays null when its field is absent on the
    /// wire.
    /// </summary>
    [Serializable, ProtoContract(Name = "CoordinatorConfiguration")]
    public class CoordinatorConfiguration : IExtensible
    {
        private ProfilerConfiguration _profiler;

        private AppAgentConfiguration _app_agent;

        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = "profiler", DataFormat = DataFormat.Default), DefaultValue(null)]
        public ProfilerConfiguration profiler
        {
            get
            {
                return this._profiler;
            }
            set
            {
                this._profiler = value;
            }
        }

        [ProtoMember(2, IsRequired = false, Name = "app_agent", DataFormat = DataFormat.Default), DefaultValue(null)]
        public AppAgentConfiguration app_agent
        {
            get
            {
                return this._app_agent;
            }
            set
            {
                this._app_agent = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    [Serializable, ProtoContract(Name = "ClrCrashReportingConfiguration")]
    public class ClrCrashReportingConfiguration : IExtensible
    {
        private IExtension extensionObject;

        /// <summary>
        /// Initialised to true to agree with DefaultValue(true): protobuf-net skips writing a value
        /// equal to its declared default, so a missing field must read back as true.
        /// </summary>
        private bool _enabled = true;

        [ProtoMember(1, IsRequired = false, Name = "enabled", DataFormat = DataFormat.Default), DefaultValue(true)]
        public bool enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    [Serializable, ProtoContract(Name = "ProcessMonitorConfiguration")]
    public class ProcessMonitorConfiguration : IExtensible
    {
        /// <summary>
        /// Starts true for the same reason as the crash-reporting flag, matching its DefaultValue
        /// so an omitted field reads as true.
        /// </summary>
        private bool _report_all_iis_processes = true;

        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = "report_all_iis_processes", DataFormat = DataFormat.Default), DefaultValue(true)]
        public bool report_all_iis_processes
        {
            get
            {
                return this._report_all_iis_processes;
            }
            set
            {
                this._report_all_iis_processes = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    [Serializable, ProtoContract(Name = "DumpConfiguration")]
    public class DumpConfiguration : IExtensible
    {
        /// <summary>
        /// Set to empty in the constructor to match DefaultValue(""), so an unset directory is
        /// omitted when written and reads back as empty rather than null.
        /// </summary>
        private string _output_dir;

        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = "output_dir", DataFormat = DataFormat.Default), DefaultValue("")]
        public string output_dir
        {
            get
            {
                return this._output_dir;
            }
            set
            {
                this._output_dir = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        public DumpConfiguration()
        {
            this._output_dir = "";
        }
    }
    /// <summary>
    /// Carries a single long value under wire field 23, a number that must stay in step with the
    /// peer's schema even though it is the class's only field.
    /// </summary>
    [Serializable, ProtoContract(Name = "ConfigLastUpdated")]
    public class ConfigLastUpdated : IExtensible
    {
        /// <summary>
        /// Zero is the default and is omitted on the wire, so a reader cannot tell an explicit zero
        /// from an absent value.
        /// </summary>
        private long _config_lastupdated;

        private IExtension extensionObject;

        [ProtoMember(23, IsRequired = false, Name = "config_lastupdated", DataFormat = DataFormat.TwosComplement), DefaultValue(0L)]
        public long config_lastupdated
        {
            get
            {
                return this._config_lastupdated;
            }
            set
            {
                this._config_lastupdated = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
