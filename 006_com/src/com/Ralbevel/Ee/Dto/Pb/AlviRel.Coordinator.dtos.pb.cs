/*
 * Holds error-handling settings as a protobuf-net message with seven repeated fields and eight
 * optional scalar fields, tagged 2 to 16. Each scalar is backed by a nullable field, so "never
 * set" stays distinct from false or zero. The public property reads the value or its default, and
 * the matching Specified property reports or toggles whether a value is present. The
 * ShouldSerialize methods let protobuf-net leave an unset scalar out of the output. Fields read
 * from incoming data that match no member here are kept in an extension object.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using ProtoBuf;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A new instance starts with every list empty and every scalar unset, and the ProtoContract
    /// name fixes the message name used on the wire.
    /// </summary>
    [Serializable, ProtoContract(Name="ErrorConfiguration")]
    internal class ErrorConfiguration : IExtensible
    {
        /// <summary>
        /// Each nullable backing field stays null until a value is assigned or its Specified flag
        /// is set to true, and null means the field counts as absent.
        /// </summary>
        private bool? _disableJavaLogging;
        private bool? _disableLog4JLogging;
        private bool? _disableDefaultHTTPErrorCode;
        private bool? _captureLoggerErrorAndFatalMessages;
        /// <summary>
        /// The two int settings use nullable storage like the bools, so 0 read from the property
        /// can mean either an explicit 0 or no value at all.
        /// </summary>
        private int? _maxFramesInRootCause;
        private int? _stackTraceLineLimit;
        private bool? _markTransactionAsErrorOnErrorMessageLog;
        private bool? _disableSLF4JLogging;
        /// <summary>
        /// Extensible.GetExtensionObject creates this lazily to hold fields from incoming data that
        /// match no ProtoMember, so they can be written back out with the message.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// The lists are readonly and created here, so they are never null, and callers change
        /// their contents rather than replacing them.
        /// </summary>
        private readonly List<string> _ignoreExceptions = new List<string>();
        private readonly List<string> _ignoreLoggerNames = new List<string>();
        private readonly List<CustomLoggerDefinition> _customerLoggerDefinitions = new List<CustomLoggerDefinition>();
        private readonly List<HttpErrorReturnCode> _httpErrorReturnCodes = new List<HttpErrorReturnCode>();
        private readonly List<ErrorRedirectPage> _errorRedirectPages = new List<ErrorRedirectPage>();
        private readonly List<StringMatch> _ignoreExceptionMsgPatterns = new List<StringMatch>();
        private readonly List<StringMatch> _ignoreLoggerMsgPatterns = new List<StringMatch>();

        public ErrorConfiguration()
        {
        }
        
        /// <summary>
        /// This property is get-only, so protobuf-net adds repeated items to this existing list
        /// when reading. Merging data into an instance that already has items appends to them.
        /// </summary>
        [ProtoMember(2, Name="ignoreExceptions", DataFormat=DataFormat.Default)]
        public List<string> ignoreExceptions
        {
            get
            {
                return this._ignoreExceptions;
            }
        }
        
        [ProtoMember(3, Name="ignoreLoggerNames", DataFormat=DataFormat.Default)]
        public List<string> ignoreLoggerNames
        {
            get
            {
                return this._ignoreLoggerNames;
            }
        }
        
        /// <summary>
        /// The repeated message lists (tags 4 to 6) hold nested contracts, one element per repeated
        /// entry on the wire.
        /// </summary>
        [ProtoMember(4, Name="customerLoggerDefinitions", DataFormat=DataFormat.Default)]
        public List<CustomLoggerDefinition> customerLoggerDefinitions
        {
            get
            {
                return this._customerLoggerDefinitions;
            }
        }
        
        [ProtoMember(5, Name="httpErrorReturnCodes", DataFormat=DataFormat.Default)]
        public List<HttpErrorReturnCode> httpErrorReturnCodes
        {
            get
            {
                return this._httpErrorReturnCodes;
            }
        }
        
        [ProtoMember(6, Name="errorRedirectPages", DataFormat=DataFormat.Default)]
        public List<ErrorRedirectPage> errorRedirectPages
        {
            get
            {
                return this._errorRedirectPages;
            }
        }
        
        /// <summary>
        /// The getter returns false when nothing is set, so an explicit false and an unset value
        /// can only be told apart through disableJavaLoggingSpecified.
        /// </summary>
        [ProtoMember(7, Name="disableJavaLogging", IsRequired=false, DataFormat=DataFormat.Default)]
        public bool disableJavaLogging
        {
            get
            {
                return this._disableJavaLogging.GetValueOrDefault();
            }
            set
            {
                // Assigning any value, including false, marks the field as set, so it will be
                // serialized.
                this._disableJavaLogging = new bool?(value);
            }
        }
        
        [Browsable(false), XmlIgnore]
        public bool disableJavaLoggingSpecified
        {
            get
            {
                return this._disableJavaLogging.HasValue;
            }
            set
            {
                // The guard acts only when the requested state differs from the current one. For
                // example, with the field null, setting true passes (true == !false) and stores a
                // value, while setting true again fails (true == !true) and keeps the existing
                // value.
                if (value == !this._disableJavaLogging.HasValue)
                {
                    // Turning the flag on stores the current getter result, false when unset, as
                    // an explicit value. Turning it off drops the value back to null.
                    this._disableJavaLogging = value ? new bool?(this.disableJavaLogging) : null;
                }
            }
        }

        /// <summary>
        /// protobuf-net finds this method by its ShouldSerialize-plus-member-name pattern through
        /// reflection, so it works even though it is private, and it skips the field while this
        /// returns false.
        /// </summary>
        private bool ShouldSerializedisableJavaLogging()
        {
            return this.disableJavaLoggingSpecified;
        }

        /// <summary>
        /// Reset goes through the Specified setter, so a set value returns to null and an unset one
        /// is left as it is.
        /// </summary>
        private void ResetdisableJavaLogging()
        {
            this.disableJavaLoggingSpecified = false;
        }
        
        [ProtoMember(8, Name="disableLog4JLogging", IsRequired=false, DataFormat=DataFormat.Default)]
        public bool disableLog4JLogging
        {
            get
            {
                return this._disableLog4JLogging.GetValueOrDefault();
            }
            set
            {
                this._disableLog4JLogging = new bool?(value);
            }
        }
        
        [Browsable(false), XmlIgnore]
        public bool disableLog4JLoggingSpecified
        {
            get
            {
                return this._disableLog4JLogging.HasValue;
            }
            set
            {
                if (value == !this._disableLog4JLogging.HasValue)
                {
                    this._disableLog4JLogging = value ? new bool?(this.disableLog4JLogging) : null;
                }
            }
        }

        private bool ShouldSerializedisableLog4JLogging()
        {
            return this.disableLog4JLoggingSpecified;
        }

        private void ResetdisableLog4JLogging()
        {
            this.disableLog4JLoggingSpecified = false;
        }
        
        /// <summary>
        /// This bool follows the same nullable pattern: false when unset, and an explicit value
        /// once assigned.
        /// </summary>
        [ProtoMember(9, Name="disableDefaultHTTPErrorCode", IsRequired=false, DataFormat=DataFormat.Default)]
        public bool disableDefaultHTTPErrorCode
        {
            get
            {
                return this._disableDefaultHTTPErrorCode.GetValueOrDefault();
            }
            set
            {
                this._disableDefaultHTTPErrorCode = new bool?(value);
            }
        }
        
        [XmlIgnore, Browsable(false)]
        public bool disableDefaultHTTPErrorCodeSpecified
        {
            get
            {
                return this._disableDefaultHTTPErrorCode.HasValue;
            }
            set
            {
                // As with the other Specified setters, nothing changes when the requested state
                // already matches whether a value is stored.
                if (value == !this._disableDefaultHTTPErrorCode.HasValue)
                {
                    this._disableDefaultHTTPErrorCode = value ? new bool?(this.disableDefaultHTTPErrorCode) : null;
                }
            }
        }

        private bool ShouldSerializedisableDefaultHTTPErrorCode()
        {
            return this.disableDefaultHTTPErrorCodeSpecified;
        }

        private void ResetdisableDefaultHTTPErrorCode()
        {
            this.disableDefaultHTTPErrorCodeSpecified = false;
        }
        
        /// <summary>
        /// Tag 10 is a repeated field placed among the scalar tags. On the wire, fields are
        /// identified by tag number, not by where they are declared here.
        /// </summary>
        [ProtoMember(10, Name="ignoreExceptionMsgPatterns", DataFormat=DataFormat.Default)]
        public List<StringMatch> ignoreExceptionMsgPatterns
        {
            get
            {
                return this._ignoreExceptionMsgPatterns;
            }
        }
        
        /// <summary>
        /// The getter reports false until a value is assigned, and only an assigned value is
        /// serialized by ShouldSerializecaptureLoggerErrorAndFatalMessages.
        /// </summary>
        [ProtoMember(11, Name="captureLoggerErrorAndFatalMessages", IsRequired=false, DataFormat=DataFormat.Default)]
        public bool captureLoggerErrorAndFatalMessages
        {
            get
            {
                return this._captureLoggerErrorAndFatalMessages.GetValueOrDefault();
            }
            set
            {
                this._captureLoggerErrorAndFatalMessages = new bool?(value);
            }
        }
        
        [XmlIgnore, Browsable(false)]
        public bool captureLoggerErrorAndFatalMessagesSpecified
        {
            get
            {
                return this._captureLoggerErrorAndFatalMessages.HasValue;
            }
            set
            {
                if (value == !this._captureLoggerErrorAndFatalMessages.HasValue)
                {
                    this._captureLoggerErrorAndFatalMessages = value ? new bool?(this.captureLoggerErrorAndFatalMessages) : null;
                }
            }
        }

        private bool ShouldSerializecaptureLoggerErrorAndFatalMessages()
        {
            return this.captureLoggerErrorAndFatalMessagesSpecified;
        }

        private void ResetcaptureLoggerErrorAndFatalMessages()
        {
            this.captureLoggerErrorAndFatalMessagesSpecified = false;
        }
        
        [ProtoMember(12, Name="ignoreLoggerMsgPatterns", DataFormat=DataFormat.Default)]
        public List<StringMatch> ignoreLoggerMsgPatterns
        {
            get
            {
                return this._ignoreLoggerMsgPatterns;
            }
        }
        
        /// <summary>
        /// TwosComplement is the plain protobuf int32 varint. Small positive values are short (5
        /// takes one byte), but a negative value such as -1 is written as ten bytes.
        /// </summary>
        [ProtoMember(13, Name="maxFramesInRootCause", IsRequired=false, DataFormat=DataFormat.TwosComplement)]
        public int maxFramesInRootCause
        {
            get
            {
                // This returns 0 when no value is stored.
                return this._maxFramesInRootCause.GetValueOrDefault();
            }
            set
            {
                this._maxFramesInRootCause = new int?(value);
            }
        }
        
        [Browsable(false), XmlIgnore]
        public bool maxFramesInRootCauseSpecified
        {
            get
            {
                return this._maxFramesInRootCause.HasValue;
            }
            set
            {
                if (value == !this._maxFramesInRootCause.HasValue)
                {
                    // Turning the flag on while unset stores 0 as an explicit value, and turning
                    // it off clears the value to null.
                    this._maxFramesInRootCause = value ? new int?(this.maxFramesInRootCause) : null;
                }
            }
        }

        /// <summary>
        /// Clears maxFramesInRootCause back to null through the Specified setter.
        /// </summary>
        private void ResetmaxFramesInRootCause()
        {
            this.maxFramesInRootCauseSpecified = false;
        }
        
        /// <summary>
        /// Like maxFramesInRootCause, this limit reads as 0 until assigned and keeps its set or
        /// unset state in the nullable field.
        /// </summary>
        [ProtoMember(14, Name="stackTraceLineLimit", IsRequired=false, DataFormat=DataFormat.TwosComplement)]
        public int stackTraceLineLimit
        {
            get
            {
                return this._stackTraceLineLimit.GetValueOrDefault();
            }
            set
            {
                this._stackTraceLineLimit = new int?(value);
            }
        }
        
        [Browsable(false), XmlIgnore]
        public bool stackTraceLineLimitSpecified
        {
            get
            {
                return this._stackTraceLineLimit.HasValue;
            }
            set
            {
                if (value == !this._stackTraceLineLimit.HasValue)
                {
                    // Switching this flag on while unset stores 0, and switching it off discards
                    // whatever limit was stored.
                    this._stackTraceLineLimit = value ? new int?(this.stackTraceLineLimit) : null;
                }
            }
        }
        
        /// <summary>
        /// The getter returns false when unset, and assigning any value marks the field for
        /// serialization through ShouldSerializemarkTransactionAsErrorOnErrorMessageLog.
        /// </summary>
        [ProtoMember(15, Name="markTransactionAsErrorOnErrorMessageLog", IsRequired=false, DataFormat=DataFormat.Default)]
        public bool markTransactionAsErrorOnErrorMessageLog
        {
            get
            {
                return this._markTransactionAsErrorOnErrorMessageLog.GetValueOrDefault();
            }
            set
            {
                this._markTransactionAsErrorOnErrorMessageLog = new bool?(value);
            }
        }
        
        [Browsable(false), XmlIgnore]
        public bool markTransactionAsErrorOnErrorMessageLogSpecified
        {
            get
            {
                return this._markTransactionAsErrorOnErrorMessageLog.HasValue;
            }
            set
            {
                if (value == !this._markTransactionAsErrorOnErrorMessageLog.HasValue)
                {
                    this._markTransactionAsErrorOnErrorMessageLog = value ? new bool?(this.markTransactionAsErrorOnErrorMessageLog) : null;
                }
            }
        }

        private bool ShouldSerializemarkTransactionAsErrorOnErrorMessageLog()
        {
            return this.markTransactionAsErrorOnErrorMessageLogSpecified;
        }

        private void ResetmarkTransactionAsErrorOnErrorMessageLog()
        {
            this.markTransactionAsErrorOnErrorMessageLogSpecified = false;
        }
        
        /// <summary>
        /// 0x10 is tag 16, the highest tag in this message.
        /// </summary>
        [ProtoMember(0x10, Name="disableSLF4JLogging", IsRequired=false, DataFormat=DataFormat.Default)]
        public bool disableSLF4JLogging
        {
            get
            {
                return this._disableSLF4JLogging.GetValueOrDefault();
            }
            set
            {
                this._disableSLF4JLogging = new bool?(value);
            }
        }
        
        [XmlIgnore, Browsable(false)]
        public bool disableSLF4JLoggingSpecified
        {
            get
            {
                return this._disableSLF4JLogging.HasValue;
            }
            set
            {
                if (value == !this._disableSLF4JLogging.HasValue)
                {
                    this._disableSLF4JLogging = value ? new bool?(this.disableSLF4JLogging) : null;
                }
            }
        }

        private bool ShouldSerializedisableSLF4JLogging()
        {
            return this.disableSLF4JLoggingSpecified;
        }

        private void ResetdisableSLF4JLogging()
        {
            this.disableSLF4JLoggingSpecified = false;
        }
        
        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through IExtensible.
        /// When createIfMissing is false and nothing has been stored yet, it can return null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
