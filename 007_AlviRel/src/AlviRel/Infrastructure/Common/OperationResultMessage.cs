using System;

namespace AlviRel.Infrastructure.Common
{
    /// <summary>
    /// This class represents the message in a OperationResult object.
    /// </summary>
    public class OperationResultMessage
    {
        /// <summary>
        /// This is the constructor of OperationResultMessage class which initializes its properties.
        /// </summary>
        /// <param name="type">The value of the Type property.</param>
        /// <param name="text">The value of the Text property.</param>
        public OperationResultMessage(OperationResultMessageType type, string text)
        {
            // Type is not validated. The text must be non-empty, and callers such as
            // ExtendedOperationResult filter out empty text before constructing.
            this.Type = type;
            this.Text = text;
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException(AlviRel.Properties.Resources.OperationResultMessage_TextNotFound); 
            }
        }
        
        /// <summary>
        /// This property represents the Type of the message.
        /// </summary>
        public OperationResultMessageType Type { get; private set; }
        
        /// <summary>
        /// This property represents the text of the message.
        /// </summary>
        public string Text { get; private set; }
    }
}
