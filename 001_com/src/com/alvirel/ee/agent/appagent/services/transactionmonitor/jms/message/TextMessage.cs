/*
 * Presents a text message whose body is read once through the reflector and cached. The
 * constructor fixes the type to TEXT, so the base class never asks the reflector for it.
 */
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
	public class TextMessage : JMSMessage
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.TextMessage");

		private string text;

		///
		/// <summary>
		/// * Constructor
		/// </summary>
		/// <param name="reflector"> </param>
		/// 
		public TextMessage(JMSMessageReflector reflector) : base(reflector)
		{
			this.messageType = MessageType.TEXT;
		}

		/// 
		/// <summary>
		/// * returns the text from the Message.
		/// 
		/// </summary>
		/// <returns> The text.
		///  </returns>
		public string getText()
		{
			// A null result is not cached, so a message with no text is queried again on each
			// call.
			if (text == null)
			{
				text = messageReflector.getTextMessageText();
			}
			return text;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("TextMessage");
			if (Log.IsTraceEnabled)
			{
				// This uses the cached field without calling getText, so the text shows as empty
				// until getText has run.
				builder.Append("[ text = '").Append(text).Append('\'');
				builder.Append(base.ToString());
			}
			else
			{
				builder.Append("[").Append(base.ToString());
			}
			builder.Append(']');
			return builder.ToString();
		}
	}
}
