/*
 * Declares an empty Appender class with no members.
 */
namespace com.alvirel.util.org.apache.log4j
{
	class Appender
	{
	}
}
