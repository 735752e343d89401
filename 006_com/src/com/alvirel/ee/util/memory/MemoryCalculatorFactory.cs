/*
 * Chooses which IMemoryCalculator getCalculator hands out. Construction first builds an advanced
 * calculator from the instrumentation and logger. Then setCalculatorType maps the enum either to
 * that calculator or to one of the pools held by a per-factory ObjectHistogramPools instance. The
 * five-argument constructor runs the three-argument one first, then attaches content and summary
 * loggers to whichever calculator was chosen.
 */
namespace com.alvirel.ee.util.memory
{
	using Instrumentation = AlviRel.Utils.Wrappers.Instrumentation;
	using ObjectHistogramPools = AlviRel.Coordinator.Instrumentors.MongoDBInstrumentor.ObjectHistogramPools;

	public class MemoryCalculatorFactory
	{

		public enum CalculatorType
		{
			ADVANCED,
			STANDARD,
			DEPTH_BOUND,
			REFLECTION,
			NULL
		}
		private IMemoryCalculator advancedCalculator;

		private IMemoryCalculator calculator;

		private ObjectHistogramPools objectHistogramPools = new ObjectHistogramPools();

		public MemoryCalculatorFactory(Instrumentation instrumentation, com.alvirel.ee.util.logging.Logger logger, CalculatorType? type)
		{
			// InitializePools must run first because the ADVANCED case in setCalculatorType reads
			// advancedCalculator; swapped, ADVANCED would select null.
			InitializePools(instrumentation, logger);
			setCalculatorType(type);
		}

		public MemoryCalculatorFactory(Instrumentation instrumentation, com.alvirel.ee.util.logging.Logger logger, CalculatorType? type, IObjectContentLogger contentLogger, IObjectSummaryLogger summaryLogger)
			: this(instrumentation, logger, type)
		{
			// Needs a non-null type that matched a case, since otherwise calculator is still null
			// here.
			this.calculator.setContentLogger(contentLogger);
			this.calculator.setSummaryLogger(summaryLogger);
		}

		private void InitializePools(Instrumentation instrumentation, com.alvirel.ee.util.logging.Logger logger)
		{
				this.advancedCalculator = new com.alvirel.ee.util.memory.calc.AdvancedMemoryCalculator(instrumentation, logger);
		}


		/// <summary>
		/// Can be called again later to switch calculators, but loggers attached by the constructor
		/// stay on the previously chosen object and are not carried over.
		/// </summary>
		public virtual void setCalculatorType(CalculatorType? type)
		{
		
				// A null type matches no case and leaves calculator as it was, which is null
				// straight after construction.
				switch (type)
				{
			case com.alvirel.ee.util.memory.MemoryCalculatorFactory.CalculatorType.ADVANCED:
				this.calculator = this.advancedCalculator;
			break;
			case com.alvirel.ee.util.memory.MemoryCalculatorFactory.CalculatorType.STANDARD:
				// The pool objects belong to this factory's objectHistogramPools, so repeated
				// switching reuses them rather than creating new ones.
				this.calculator = this.objectHistogramPools.standardPool;
				break;
			case com.alvirel.ee.util.memory.MemoryCalculatorFactory.CalculatorType.DEPTH_BOUND:
				this.calculator = this.objectHistogramPools.depthBoundPool;
				break;
			case com.alvirel.ee.util.memory.MemoryCalculatorFactory.CalculatorType.REFLECTION:
				this.calculator = this.objectHistogramPools.fieldReflectionPool;
				break;
			case com.alvirel.ee.util.memory.MemoryCalculatorFactory.CalculatorType.NULL:
				this.calculator = this.objectHistogramPools.nullPool;
				break;
		}
		
		}

		public virtual IMemoryCalculator getCalculator()
		{
			return this.calculator;
		}
	}

}
