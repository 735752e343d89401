/*
 * Recognizes class names of generated or proxy classes, and hashes stack traces so that frames
 * from such classes share one stable name. User prefixes come from a comma-separated config string
 * passed to resetConfig. The built-in substring and start/end rules are used for hashing only
 * after enableDefault has set the flag. getHashCode folds each frame's hash into one number,
 * renaming a matching frame's class to a generated{...} label and, if a map is given, recording
 * the old-to-new name in it. isGeneratedClass applies the same rules as a yes/no test, but checks
 * the built-in rules without looking at the flag.
 */
using System.Collections.Generic;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error
{
	/// <summary>
	/// This class enables internal java class checking against a set of class prefixes.
	/// It is used to identify hot deployed and dynamically generated classes.
	/// </summary>
	[NodePropertyListener(id = "GeneratedClassChecker")]
	public class GeneratedClassChecker
	{
		/*
		 * Examples of generated classes:
	     *  com.sun.proxy.$Proxy19
		 *  com.foo.services.Thing$$EnhancerByCGLIB$$c6025fae
	     *	com.bar.greeter.GreeterServer$EnhancerBySpringCGLIB$$b87bdfbf
         *	com.acme.widget.Widget$$FastClassByCGLIB$$15f43f33
	     *  service.FooResource1_EOImpl
	     *  sun.reflect.GeneratedMethodAccessor111
         *  weblogic.wsee.jaxws.JAXWSAccessFilter$EjbExceptionFilter_WLStub
		 */

		private const string GENERATED_FORMAT_STRING = "generated{{{0}}}";
		/// <summary>
		/// Doubled braces emit literal braces, so start "weblogic." and end "_WLStub" give
		/// "generated{weblogic..*_WLStub}".
		/// </summary>
		private const string GENERATED_START_END_FORMAT_STRING = "generated{{{0}.*{1}}}";

		/// <summary>
		/// Any class name containing one of these counts, e.g.
		/// "com.foo.services.Thing$$EnhancerByCGLIB$$c6025fae".
		/// </summary>
		private static readonly IList<string> CONTAINS_DEFAULTS = CollectionHelper.asList("$$EnhancerByCGLIB$$", "$$EnhancerBySpringCGLIB$$", "$$FastClassByCGLIB$$");

		/// <summary>
		/// An empty start or end matches every name, because StartsWith and EndsWith with an empty
		/// string are true, so ("", "_EOImpl") acts as a pure suffix rule and
		/// ("com.sun.proxy.$Proxy", "") as a pure prefix rule.
		/// </summary>
		private static readonly IList<StartEndMatch> START_END_DEFAULTS = CollectionHelper.asList(new StartEndMatch("com.sun.proxy.$Proxy", string.Empty), new StartEndMatch("sun.reflect.Generated", string.Empty), new StartEndMatch("weblogic.", "_WLStub"), new StartEndMatch("amdocs.", "_WLStub"), new StartEndMatch(string.Empty, "_EOImpl"), new StartEndMatch(string.Empty, "_WLSkel"));


		/// <summary>
		/// Whether class renaming also applies to the default internal patterns.
		/// </summary>
		private bool defaultPatternsEnabled;
		/// <summary>
		/// User prefixes; resetConfig replaces the whole set, so entries added through addPattern
		/// are lost on the next reset.
		/// </summary>
		private readonly ADHashSet<string> patterns = new ADHashSet<string>();

		public GeneratedClassChecker(IConfigManager configManager) : base()
		{
			configManager.registerConfigPropertyChangeListener(this);
		}

		[NodeProperty(key = "generated-class-patterns", defaultValue = "", description = "Sets what kind of stack traces should be recognized as the same")]
		public virtual void resetConfig(string newConfigString)
		{
			// Clearing first makes the new string replace the earlier patterns rather than extend
			// them; an empty string leaves no patterns.
			cleanUp();
			//remove all spaces
			newConfigString = StringRegexOperations.replaceAll(newConfigString, "\\s+", "");
			// Example: " com.a , ,org.b" becomes "com.a,,org.b" and splits into "com.a", "" and
			// "org.b"; the empty piece is skipped.
			foreach (string s in StringRegexOperations.Split(newConfigString, ","))
			{
				if (s.Length == 0) //no empty strings wanted
				{
					continue;
				}
				patterns.add(s);
			}
		}

		[NodeProperty(key = "enable-generated-class-patterns", defaultValue = "false", description = "Sets whether the default value patterns should or should NOT be looked at")]
		public virtual void enableDefault(string enable)
		{
			// Convert.ToBoolean accepts "true" or "false" in any case and returns false for null;
			// any other text throws FormatException and leaves the flag unchanged.
			defaultPatternsEnabled = System.Convert.ToBoolean(enable);
		}

		public virtual int getHashCode(StackTraceElement[] stack, ADMap<string, string> renamedClasses)
		{
			// List hash in the Java style: an empty stack yields 1, and frame order matters, so
			// the same frames in another order give a different result; overflow wraps under C#'s
			// default unchecked arithmetic.
			int result = 1;
			foreach (StackTraceElement element in stack)
			{
				result = result * 31 + getNewHashCode(element, renamedClasses);
			}
			return result;
		}

		public virtual bool isGeneratedClass(StackTraceElement element)
		{
			return isGeneratedClass(element.getClassName());
		}

		public virtual bool isGeneratedClass(string declaringClass)
		{
			// The first match wins, in this order: user prefixes, then substrings, then start/end
			// pairs.
			foreach (string pattern in patterns)
			{
				if (declaringClass.StartsWith(pattern))
				{
					return true;
				}
			}

			foreach (string contains in CONTAINS_DEFAULTS)
			{
				if (declaringClass.Contains(contains))
				{
					return true;
				}
			}

			foreach (StartEndMatch match in START_END_DEFAULTS)
			{
				if (match.getStart() != null && declaringClass.StartsWith(match.getStart()) && match.getEnd() != null && declaringClass.EndsWith(match.getEnd()))
				{
					return true;
				}
			}
			return false;
		}

		private int getNewHashCode(StackTraceElement element, ADMap<string, string> renamedClasses)
		{
			// User prefixes apply whether or not the default flag is set; if several prefixes
			// match, the set's iteration order picks the label.
			foreach (string pattern in patterns)
			{
				if (element.getClassName().StartsWith(pattern))
				{
					// With pattern "com.sun.proxy", "com.sun.proxy.$Proxy19" becomes
					// "generated{com.sun.proxy}", so $Proxy19 and $Proxy20 at the same method and
					// line hash alike.
					string newClassName = string.Format(GENERATED_FORMAT_STRING, pattern);
					if (renamedClasses != null)
					{
						renamedClasses.put(element.getClassName(), newClassName);
					}
					return getHashCode(newClassName, element.getMethodName(), element.getLineNumber());
				}
			}

			if (defaultPatternsEnabled)
			{
				foreach (string contains in CONTAINS_DEFAULTS)
				{
					if (element.getClassName().contains(contains))
					{
						string newClassName = string.Format(GENERATED_FORMAT_STRING, contains);
						if (renamedClasses != null)
						{
							renamedClasses.put(element.getClassName(), newClassName);
						}
						return getHashCode(newClassName, element.getMethodName(), element.getLineNumber());
					}
				}

				foreach (StartEndMatch match in START_END_DEFAULTS)
				{
					if (match.getStart() != null && element.getClassName().StartsWith(match.getStart()) && match.getEnd() != null && element.getClassName().EndsWith(match.getEnd()))
					{
						string newClassName = string.Format(GENERATED_START_END_FORMAT_STRING, match.getStart(), match.getEnd());
						if (renamedClasses != null)
						{
							renamedClasses.put(element.getClassName(), newClassName);
						}
						return getHashCode(newClassName, element.getMethodName(), element.getLineNumber());
					}
				}
			}

			// When no rule matches, the element's own hash is used, so the real class name still
			// counts.
			return element.GetHashCode();
		}

		private int getHashCode(string declaringClass, string methodName, int lineNumber)
		{
			// Renamed frames hash only the label, the method name and the line number, so the
			// method name must not be null.
			int result = 31 * declaringClass.GetHashCode() + methodName.GetHashCode();
			result = 31 * result + lineNumber;
			return result;
		}

		internal virtual void addPattern(string pattern)
		{
			patterns.add(pattern);
		}

		internal virtual ADHashSet<string> getPatterns()
		{
			// This returns the live set, so changes made through it affect matching at once.
			return patterns;
		}

		public virtual void cleanUp()
		{
			// Only the prefixes are cleared; defaultPatternsEnabled keeps its value.
			patterns.clear();
		}

		/// <summary>
		/// Immutable start/end pair; an empty side matches anything.
		/// </summary>
		internal class StartEndMatch
		{

			private readonly string start;
			private readonly string end;

			internal StartEndMatch(string start, string end)
			{
				this.start = start;
				this.end = end;
			}

			internal virtual string getStart()
			{
				return start;
			}

			internal virtual string getEnd()
			{
				return end;
			}
		}

	}

}
