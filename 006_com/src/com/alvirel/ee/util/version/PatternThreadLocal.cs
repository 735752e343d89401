/*
 * Keeps one compiled pattern per thread in a thread-static field shared by all instances. The
 * constructor fills it for the calling thread, get compiles it lazily on other threads, and set
 * replaces it for the calling thread only.
 */
using System;

namespace com.alvirel.ee.util.version
{
	using Pattern = com.alvirel.ee.util.stringop.StringRegexOperations.Pattern;

	internal class PatternThreadLocal
	{
		[ThreadStatic] private static Pattern value;

		public PatternThreadLocal()
		{
			value = initialValue();
		}

		public virtual void set(Pattern value)
		{
			PatternThreadLocal.value = value;
		}

		public virtual Pattern get()
		{
			return value ?? (value = initialValue());
		}

		protected internal Pattern initialValue()
		{
			return Pattern.compile("(.*)([0-9]+)\\.([0-9]+)\\.([0-9]+)\\.([0-9]+)(.*)");
		}

		/// <summary>
		/// Returns a newly compiled pattern, not the cached one.
		/// </summary>
		public virtual Pattern Compile()
		{
			return initialValue();
		}
	}

}
