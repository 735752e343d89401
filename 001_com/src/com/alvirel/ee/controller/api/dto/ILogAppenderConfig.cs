/*
 * Defines a public, serializable contract for log appender settings that maps an appender name to
 * its pattern and exposes a framework name.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto
{
    public interface ILogAppenderConfig : RalbevelSerializable
    {
        string getPatternForAppender(string Appender);

        string getFrameworkName();
    }

}
