/*
 * Holds error-handling settings as a protobuf-net contract. Repeated fields are get-only lists
 * created with the object. Optional scalars sit in nullable backing fields, so "never set" stays
 * distinct from "set to false or 0". Each scalar getter maps an unset field to false or 0, and the
 * matching ...Specified property reports whether a value was really set; where it has a setter, it
 * can also clear the value or fill it with the default. The ShouldSerialize and Reset methods wrap
 * those Specified properties under the names that protobuf-net and System.ComponentModel look for,
 * and fields read from the wire that this contract does not declare are kept in an extension
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable()]
    [global::ProtoBuf.ProtoContract(Name = @"ErrorConfiguration")]
    internal class ErrorConfiguration : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A null in any of these nullable fields means the option was never set. Assigning through
        /// the public property, even false or 0, makes the option specified and so eligible to be
        /// written.
        /// </summary>
        private bool? _disableJavaLogging;
        private bool? _disableLog4JLogging;
        private bool? _disableDefaultHTTPErrorCode;
        private bool? _captureLoggerErrorAndFatalMessages;
        private int? _maxFramesInRootCause;
        private int? _stackTraceLineLimit;
        private bool? _markTransactionAsErrorOnErrorMessageLog;
        private bool? _disableSLF4JLogging;
        /// <summary>
        /// The lists are readonly and created up front, so their getters never return null and
        /// callers add or remove entries in place. An empty list writes no elements for that
        /// repeated field.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _ignoreExceptions = new global::System.Collections.Generic.List<string>();
        private readonly global::System.Collections.Generic.List<string> _ignoreLoggerNames = new global::System.Collections.Generic.List<string>();
        private readonly global::System.Collections.Generic.List<CustomLoggerDefinition> _customerLoggerDefinitions = new global::System.Collections.Generic.List<CustomLoggerDefinition>();
        private readonly global::System.Collections.Generic.List<HttpErrorReturnCode> _httpErrorReturnCodes = new global::System.Collections.Generic.List<HttpErrorReturnCode>();
        private readonly global::System.Collections.Generic.List<ErrorRedirectPage> _errorRedirectPages = new global::System.Collections.Generic.List<ErrorRedirectPage>();
        private readonly global::System.Collections.Generic.List<StringMatch> _ignoreExceptionMsgPatterns = new global::System.Collections.Generic.List<StringMatch>();
        private readonly global::System.Collections.Generic.List<StringMatch> _ignoreLoggerMsgPatterns = new global::System.Collections.Generic.List<StringMatch>();
        /// <summary>
        /// The numbers in ProtoMember are the wire tags. Renumbering one makes existing encoded
        /// data decode into the wrong member or be skipped.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"ignoreExceptions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> ignoreExceptions
        {
            get { return _ignoreExceptions; }
        }

        [global::ProtoBuf.ProtoMember(3, Name = @"ignoreLoggerNames", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> ignoreLoggerNames
        {
            get { return _ignoreLoggerNames; }
        }

        [global::ProtoBuf.ProtoMember(4, Name = @"customerLoggerDefinitions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<CustomLoggerDefinition> customerLoggerDefinitions
        {
            get
            {
                return _customerLoggerDefinitions;
            }
        }

        [global::ProtoBuf.ProtoMember(5, Name = @"httpErrorReturnCodes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<HttpErrorReturnCode> httpErrorReturnCodes
        {
            get
            {
                return _httpErrorReturnCodes;
            }
        }

        [global::ProtoBuf.ProtoMember(6, Name = @"errorRedirectPages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<ErrorRedirectPage> errorRedirectPages
        {
            get { return _errorRedirectPages; }
        }

        /// <summary>
        /// The Specified property for this member has only a getter, so once a value is assigned it
        /// cannot be returned to the unset state on the same object.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"disableJavaLogging", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool disableJavaLogging
        {
            // An unset value reads as false, so a caller must check disableJavaLoggingSpecified to
            // tell "off" apart from "unset".
            get { return _disableJavaLogging ?? false; }
            set { _disableJavaLogging = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore()]
        public bool disableJavaLoggingSpecified
        {
            get { return _disableJavaLogging != null; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"disableLog4JLogging", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool disableLog4JLogging
        {
            get { return _disableLog4JLogging ?? false; }
            set { _disableLog4JLogging = value; }
        }

        [XmlIgnore()]
        [global::System.ComponentModel.Browsable(false)]
        public bool disableLog4JLoggingSpecified
        {
            get { return _disableLog4JLogging != null; }
            set
            {
                // flag is true only when the request changes state: true while the field is null,
                // or false while it holds a value. For example, with the field null, setting
                // Specified to true stores the getter's fallback false. Setting it to false then
                // stores null, and setting true while a value is present keeps that value.
                bool flag = value == (_disableLog4JLogging == null);
                if (flag) _disableLog4JLogging = value ? disableLog4JLogging : (bool?)null;
            }
        }

        /// <summary>
        /// This is found by name when deciding whether to write tag 8, so an unset value is left
        /// off the wire instead of being written as false.
        /// </summary>
        private bool ShouldSerializedisableLog4JLogging() { return disableLog4JLoggingSpecified; }
        /// <summary>
        /// Reset goes through the Specified setter, which only acts when a value is present, so
        /// resetting an unset member does nothing.
        /// </summary>
        private void ResetdisableLog4JLogging() { disableLog4JLoggingSpecified = false; }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"disableDefaultHTTPErrorCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool disableDefaultHTTPErrorCode
        {
            get { return _disableDefaultHTTPErrorCode ?? false; }
            set { _disableDefaultHTTPErrorCode = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore()]
        public bool disableDefaultHTTPErrorCodeSpecified
        {
            get { return _disableDefaultHTTPErrorCode != null; }
            set
            {
                bool flag = value == (_disableDefaultHTTPErrorCode == null);
                if (flag) _disableDefaultHTTPErrorCode = value ? disableDefaultHTTPErrorCode : (bool?)null;
            }
        }

        private bool ShouldSerializedisableDefaultHTTPErrorCode() { return disableDefaultHTTPErrorCodeSpecified; }
        private void ResetdisableDefaultHTTPErrorCode() { disableDefaultHTTPErrorCodeSpecified = false; }

        [global::ProtoBuf.ProtoMember(10, Name = @"ignoreExceptionMsgPatterns", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<StringMatch> ignoreExceptionMsgPatterns
        {
            get { return _ignoreExceptionMsgPatterns; }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"captureLoggerErrorAndFatalMessages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool captureLoggerErrorAndFatalMessages
        {
            get { return _captureLoggerErrorAndFatalMessages ?? false; }
            set { _captureLoggerErrorAndFatalMessages = value; }
        }

        [XmlIgnore()]
        [global::System.ComponentModel.Browsable(false)]
        public bool captureLoggerErrorAndFatalMessagesSpecified
        {
            get { return _captureLoggerErrorAndFatalMessages != null; }
            set
            {
                // HasValue is the same test as the null comparison used above, so this toggle
                // behaves exactly like the one for disableLog4JLogging.
                bool flag = value == !_captureLoggerErrorAndFatalMessages.HasValue;
                if (flag) _captureLoggerErrorAndFatalMessages = value ? captureLoggerErrorAndFatalMessages : (bool?)null;
            }
        }

        private bool ShouldSerializecaptureLoggerErrorAndFatalMessages() { return captureLoggerErrorAndFatalMessagesSpecified; }
        private void ResetcaptureLoggerErrorAndFatalMessages() { captureLoggerErrorAndFatalMessagesSpecified = false; }

        [global::ProtoBuf.ProtoMember(12, Name = @"ignoreLoggerMsgPatterns", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<StringMatch> ignoreLoggerMsgPatterns
        {
            get { return _ignoreLoggerMsgPatterns; }
        }

        /// <summary>
        /// TwosComplement writes the int as a plain varint. Small non-negative values stay compact,
        /// while any negative value takes ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"maxFramesInRootCause", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxFramesInRootCause
        {
            // Unset reads as 0, which cannot be told apart from an explicit 0 unless
            // maxFramesInRootCauseSpecified is checked.
            get { return _maxFramesInRootCause ?? 0; }
            set { _maxFramesInRootCause = value; }
        }

        [XmlIgnore()]
        [global::System.ComponentModel.Browsable(false)]
        public bool maxFramesInRootCauseSpecified
        {
            get { return _maxFramesInRootCause != null; }
            set
            {
                bool flag = value == !_maxFramesInRootCause.HasValue;
                // Turning Specified on while the field is unset stores 0, the getter's fallback,
                // not any other default.
                if (flag) _maxFramesInRootCause = value ? maxFramesInRootCause : (int?)null;
            }
        }

        private bool ShouldSerializemaxFramesInRootCause() { return maxFramesInRootCauseSpecified; }
        private void ResetmaxFramesInRootCause() { maxFramesInRootCauseSpecified = false; }

        /// <summary>
        /// This is encoded the same way as tag 13. Nothing here checks the range, so zero or
        /// negative limits pass through unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"stackTraceLineLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stackTraceLineLimit
        {
            get { return _stackTraceLineLimit ?? 0; }
            set { _stackTraceLineLimit = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore()]
        public bool stackTraceLineLimitSpecified
        {
            get { return _stackTraceLineLimit != null; }
            set
            {
                bool flag = value == !_stackTraceLineLimit.HasValue;
                if (flag) _stackTraceLineLimit = value ? stackTraceLineLimit : (int?)null;
            }
        }

        private bool ShouldSerializestackTraceLineLimit() { return stackTraceLineLimitSpecified; }
        private void ResetstackTraceLineLimit() { stackTraceLineLimitSpecified = false; }

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"markTransactionAsErrorOnErrorMessageLog", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool markTransactionAsErrorOnErrorMessageLog
        {
            // As with the other flags, false is returned both when the flag was set to false and
            // when it was never set.
            get { return _markTransactionAsErrorOnErrorMessageLog ?? false; }
            set { _markTransactionAsErrorOnErrorMessageLog = value; }
        }

        [XmlIgnore()]
        [global::System.ComponentModel.Browsable(false)]
        public bool markTransactionAsErrorOnErrorMessageLogSpecified
        {
            get { return _markTransactionAsErrorOnErrorMessageLog != null; }
            set
            {
                bool flag = value == !_markTransactionAsErrorOnErrorMessageLog.HasValue;
                if (flag) _markTransactionAsErrorOnErrorMessageLog = value ? markTransactionAsErrorOnErrorMessageLog : (bool?)null;
            }
        }

        private bool ShouldSerializemarkTransactionAsErrorOnErrorMessageLog() { return markTransactionAsErrorOnErrorMessageLogSpecified; }
        private void ResetmarkTransactionAsErrorOnErrorMessageLog() { markTransactionAsErrorOnErrorMessageLogSpecified = false; }

        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"disableSLF4JLogging", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool disableSLF4JLogging
        {
            get { return _disableSLF4JLogging ?? false; }
            set { _disableSLF4JLogging = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [XmlIgnore()]
        public bool disableSLF4JLoggingSpecified
        {
            get { return _disableSLF4JLogging != null; }
            set
            {
                bool flag = value == !_disableSLF4JLogging.HasValue;
                if (flag) _disableSLF4JLogging = value ? disableSLF4JLogging : (bool?)null;
            }
        }

        /// <summary>
        /// This clears the value through the Specified setter, so it is a no-op when
        /// disableSLF4JLogging is already unset.
        /// </summary>
        private void ResetdisableSLF4JLogging() { disableSLF4JLoggingSpecified = false; }

        /// <summary>
        /// Created lazily by GetExtensionObject; it stays null until an undeclared field arrives or
        /// an extension is requested with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// This is implemented explicitly, so it can only be reached through an IExtensible
        /// reference. protobuf-net uses it to store fields this contract does not declare and to
        /// write them out again.
        /// </summary>
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
