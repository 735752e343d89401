using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.util;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config
{
	/// <summary>
	/// Creates inject-able JavaScript snippets, such as the header script and the footer metadata script.
	/// </summary>
	public class AgentEUMJSGenerator
	{
		private static readonly AgentEUMJSGenerator instance = new AgentEUMJSGenerator();

		public const string START_SCRIPT = "\n<script type='text/javascript'>\n//<![CDATA[\n";
		private const string FIRSTBYTE_JS = "window['adrum-start-time'] = new Date().getTime();";
		public const string END_SCRIPT = "\n//]]>\n</script>\n";

		public static AgentEUMJSGenerator getInstance()
		{
			return instance;
		}

		/// <param name="inlineScript"> </param>
		/// <returns> HTML with the first byte marker and the inline script. </returns>
		public virtual string generateInjectedHTMLInlineScript(string inlineScript)
		{
			// The first-byte marker is placed before the inline script, so the start time is
			// recorded before any of that script runs.
			return START_SCRIPT + FIRSTBYTE_JS + "\n" + inlineScript + END_SCRIPT;
		}

		/// <param name="responseMetadata"> the server timings meta data </param>
		/// <returns> a string buffer with a javascript snippet that will set the EUM footer meta data </returns>
		public virtual StringBuilder generateFooter(StringBuilder buffer, IList<string> responseMetadata)
		{
			if (buffer == null)
			{
				buffer = new StringBuilder();
			}
			// Each metadata chunk becomes one quoted array element, and the whole assignment only
			// runs when the page has already defined window.ADRUM.
			buffer.Append(START_SCRIPT).Append("if (window.ADRUM) { ADRUM.footerMetadataChunks = [");
			bool first = true;
			// An empty list still produces a valid script, "footerMetadataChunks = [];". A null
			// list throws before anything past the opening is appended.
			foreach (string footerScriptChunk in responseMetadata) {
				if (!first) {
					buffer.Append(",");
				}
				first = false;
				// URL-encoding the chunk keeps quotes and newlines in the metadata from breaking
				// out of the double-quoted JavaScript string literal.
				string encodedFooterMetadata = UrlUtils.urlEncodeUtf8(footerScriptChunk);
				buffer.Append("\"" + encodedFooterMetadata + "\"");
			}
			buffer.Append("]; }").Append(END_SCRIPT);
			return buffer;
		}
	}
}
