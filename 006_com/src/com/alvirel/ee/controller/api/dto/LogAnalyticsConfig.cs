/*
 * Holds the log appender configurations and renders them as a one-line summary. ToString writes a
 * marker for a null array or an empty one, and otherwise writes each config's framework name
 * followed by its appender patterns as [name -> value] entries inside angle brackets; a config
 * with framework name fw and one pattern a -> b gives "LogAnalyticsConfig: fw: <[a -> b]> ".
 */
using com.alvirel.ee.util.collections;
using System.Text;
namespace com.alvirel.ee.controller.api.dto {
	public class LogAnalyticsConfig : RalbevelSerializable {
        private const long serialVersionUID = 1L;
		private ILogAppenderConfig[] logAppenderConfigs;

		#region Setter Getters
		public virtual ILogAppenderConfig[] getLogAppenderConfigs() {
			return logAppenderConfigs;
		}
		public virtual void setLogAppenderConfigs(ILogAppenderConfig[] configs) {
			this.logAppenderConfigs = configs;
		}
		#endregion

		public override string ToString() {
			StringBuilder sb = new StringBuilder("LogAnalyticsConfig: ");
			if (logAppenderConfigs == null) {
				sb.Append("Configs Array Null");
				return sb.ToString();
			} else {
				bool empty = true;
				foreach (ILogAppenderConfig config in logAppenderConfigs) {
					// Each element is cast to ALogAppenderConfig to reach getAppenderPatterns, so
					// every element must be of that type or the cast throws InvalidCastException.
					ALogAppenderConfig log4jConfig = (ALogAppenderConfig) config;
					sb.Append(config.getFrameworkName());
					sb.Append(": <");
					foreach (NameValuePair nvp in log4jConfig.getAppenderPatterns()) {
						sb.Append("[");
						sb.Append(nvp.getName());
						sb.Append(" -> ");
						sb.Append(nvp.getValue());
						sb.Append("]");
					}
					sb.Append("> ");

					empty = false;
				}
				if (empty) {
					sb.Append("Config Empty");
				}
			}
			return sb.ToString();
		}
	}
}
