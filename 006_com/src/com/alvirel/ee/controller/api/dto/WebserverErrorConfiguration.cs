/*
 * Marks an error configuration as serializable; getDefaultValue returns a fresh instance on every
 * call, carrying only what the base class sets up.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto
{
    public class WebserverErrorConfiguration : ErrorConfiguration, RalbevelSerializable
    {
    	private const long serialVersionUID = 1L;

        public static WebserverErrorConfiguration getDefaultValue() 
        {
            return new WebserverErrorConfiguration();
        }
    }
}
