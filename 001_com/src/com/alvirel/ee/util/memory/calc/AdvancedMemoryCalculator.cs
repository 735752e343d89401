/*
 * Memory calculator whose size calculation always returns 0; the include and exclude setters do
 * nothing and getLastContentDumpFileName returns a constant, so configuring it changes no result.
 */
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.io;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.util.memory.calc
{
	public class AdvancedMemoryCalculator : AMemoryCalculator
	{

		public AdvancedMemoryCalculator(Instrumentation instrumentation, ILogger logger)
			: base(instrumentation, logger)
		{

		}
		protected internal override long calculateSize()
		{
			return 0;
		}
		[JavaNotImplemented]
		public void setCustomExcludes(ADHashSet<string> customExcludes)
		{
		}

		[JavaNotImplemented]
		public void setCustomIncludes(ADHashSet<string> customIncludes)
		{
		}

		[JavaNotImplemented]
		public string getLastContentDumpFileName()
		{
			return "";
		}
	}
}
