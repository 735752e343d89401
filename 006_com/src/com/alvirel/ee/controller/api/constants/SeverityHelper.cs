/*
 * Maps each of the three severities to a precedence rank and an image name, kept in one static
 * table that is filled when the type is first used; callers compare or look up severities only
 * through the two static methods.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.constants
{
    internal class SeverityHelper
	{
		private static ADMap<Severity, SeverityHelper> sevs;

		static SeverityHelper()
		{
			sevs = new ADHashMap<Severity, SeverityHelper>();
			sevs.put(Severity.INFO, new SeverityHelper(0, "info"));
			sevs.put(Severity.WARNING, new SeverityHelper(1, "warning"));
			sevs.put(Severity.CRITICAL, new SeverityHelper(2, "critical"));
		}

		private SeverityHelper(int precedence, string imageName)
		{
			this.precedence = precedence;
			this.imageName = imageName;
		}

		public static bool isLesserPrecedence(Severity? mySeverity, Severity? severity)
		{
			// Compares ranks, e.g. INFO (0) against WARNING (1) gives true; a null argument throws
			// on .Value.
			return sevs.get(mySeverity.Value).precedence < sevs.get(severity.Value).precedence;
		}

		public static string getImageName(Severity? severity)
		{
			return sevs.get(severity.Value).imageName;
		}

		private readonly int precedence;

		private readonly string imageName;
	}

}
