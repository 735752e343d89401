namespace Google.Protobuf
{
    /// <summary>
    /// Message diagnostic formatting interface enables users to implements its own diagnostic formatting method
    /// that is called when composing the diagnostic message string by calling <see cref="Google.Protobuf.MessageExtensions.ToDiagnosticString(IMessage)"/>.
    /// 
    /// This diagnostic formatting method is distinguished with the canonical formatting method design to format the message for the
    /// purpose of diagnostic only instead of serializing message to text format/JSON. e.g. Logging.
    /// </summary>
    internal interface ICustomDiagnosticMessage : IMessage
    {
        /// <summary>
        /// Message diagnostic formatting method, it is specifically designed to format a message for the purpose
        /// of diagnostic, such as logging not for serializing a message to some text representation. defining this
        /// method will override the default formatter which generates the string of all non-empty fields.
        /// </summary>
        string ToDiagnosticString();
    }
}
