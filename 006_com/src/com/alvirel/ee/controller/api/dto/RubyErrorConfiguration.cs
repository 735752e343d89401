namespace com.alvirel.ee.controller.api.dto
{


	/// <summary>
	/// Represents the Configuration for Error types that can be detected by tier agents.
	/// </summary>
	public class RubyErrorConfiguration:ErrorConfiguration
	{

		private const long serialVersionUID = 1L;

        /// <summary>
        /// Returns a new instance on each call, so a caller can change it without affecting other
        /// defaults.
        /// </summary>
        public static RubyErrorConfiguration getDefaultValue()
        {
            return new RubyErrorConfiguration();
        }
    }
}
