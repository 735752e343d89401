/*
 * Four SQL parameter value kinds, with INTEGER (0) holding when nothing is set.
 */
namespace com.alvirel.ee.controller.api.dto
{
    public enum SQLParameterType
    {
        INTEGER,
        FLOAT,
        STRING,
        BOOLEAN,
    }
}
