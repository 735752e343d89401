/*
 * Holds the settings for instance counting: how many application and system classes to report, a
 * set of class names to always find, and the package prefixes that mark system classes. Each
 * instance is fixed at construction, when the constructor compiles one pattern from the given
 * system prefixes and another from the shared ALVIREL_PACKAGE_PREFIXES set. The getters return the
 * stored values and set references as they are, without copying. A shorter constructor fills in
 * the default counts and the default system prefixes.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
	public class InstanceCounterConfig
	{
		private const int APPLICATION_CLASSES_TO_REPORT_REPORT_DEFAULT = 20;
		private const int SYSTEM_CLASSES_TO_REPORT_DEFAULT = 20;

		private readonly int applicationClassesToReport;
		private readonly int systemClassesToReport;
		private readonly ADHashSet<string> alwaysFindClasses;
		private readonly ADHashSet<string> systemPackagePrefixes;
		private readonly StringRegexOperations.Pattern systemClassPattern;
		private readonly StringRegexOperations.Pattern alvirelClassPattern;

		/// <summary>
		/// Static sets that the static constructor fills and that every instance built with
		/// defaults shares by reference. Adding to DEFAULT_SYSTEM_PACKAGE_PREFIXES later changes
		/// what getSystemPackagePrefixes returns for those instances, but not their already
		/// compiled systemClassPattern.
		/// </summary>
		public static readonly ADHashSet<string> DEFAULT_SYSTEM_PACKAGE_PREFIXES = new ADHashSet<string>(2, 1);
		public static readonly ADHashSet<string> ALVIREL_PACKAGE_PREFIXES = new ADHashSet<string>(10, 1);

		static InstanceCounterConfig()
		{
			DEFAULT_SYSTEM_PACKAGE_PREFIXES.add("System.");
			DEFAULT_SYSTEM_PACKAGE_PREFIXES.add("Microsoft.");
			DEFAULT_SYSTEM_PACKAGE_PREFIXES.add("MS.");
			ALVIREL_PACKAGE_PREFIXES.add("com.ralbevel.");
			ALVIREL_PACKAGE_PREFIXES.add("com.alvirel.");
			ALVIREL_PACKAGE_PREFIXES.add("AlviRel.");
		}

		public InstanceCounterConfig(int applicationClassesToReport, int systemClassesToReport, ADHashSet<string> alwaysFindClasses, ADHashSet<string> systemPackagePrefixes)
		{
			this.applicationClassesToReport = applicationClassesToReport;
			this.systemClassesToReport = systemClassesToReport;
			// Both sets are kept by reference, so later changes by the caller show through the
			// getters but never reach the compiled patterns.
			this.alwaysFindClasses = alwaysFindClasses;
			this.systemPackagePrefixes = systemPackagePrefixes;
			// The system pattern follows the prefixes given here, while the own-class pattern
			// always uses the shared ALVIREL_PACKAGE_PREFIXES.
			this.systemClassPattern = StringRegexOperations.compilePattern(this.systemPackagePrefixes, true);
			this.alvirelClassPattern = StringRegexOperations.compilePattern(ALVIREL_PACKAGE_PREFIXES, false);
		}

		/// <summary>
		/// Keeps the caller's alwaysFindClasses and uses 20 for both report counts.
		/// </summary>
		public InstanceCounterConfig(ADHashSet<string> alwaysFindClasses) : this(APPLICATION_CLASSES_TO_REPORT_REPORT_DEFAULT, SYSTEM_CLASSES_TO_REPORT_DEFAULT, alwaysFindClasses, DEFAULT_SYSTEM_PACKAGE_PREFIXES)
		{
		}

		/// <summary>
		/// Shared default whose always-find set is a new set of its own.
		/// </summary>
		public static readonly InstanceCounterConfig DEFAULT_CONFIG = new InstanceCounterConfig(APPLICATION_CLASSES_TO_REPORT_REPORT_DEFAULT, SYSTEM_CLASSES_TO_REPORT_DEFAULT, new ADHashSet<string>(1), DEFAULT_SYSTEM_PACKAGE_PREFIXES);

		public virtual int getApplicationClassesToReport()
		{
			return applicationClassesToReport;
		}

		public virtual int getSystemClassesToReport()
		{
			return systemClassesToReport;
		}

		public virtual ADHashSet<string> getAlwaysFindClasses()
		{
			return alwaysFindClasses;
		}

		public virtual ADHashSet<string> getSystemPackagePrefixes()
		{
			return systemPackagePrefixes;
		}

		public virtual StringRegexOperations.Pattern getSystemClassPattern()
		{
			return systemClassPattern;
		}

		public virtual StringRegexOperations.Pattern getAlvirelClassPattern()
		{
			return alvirelClassPattern;
		}

	}

}
