/*
 * Shared constants: the JSON content type and one default-pattern date formatter.
 */
namespace com.alvirel.ee.service.analytics.common
{
	public static class Util
	{
		internal const string CONTENT_TYPE_JSON = "application/json";

		internal static readonly DateTimeFormatter DATE_TIME_FORMATTER = new DateTimeFormatter();
	}
}
