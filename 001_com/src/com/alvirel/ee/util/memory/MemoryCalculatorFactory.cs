/*
 * Holds one calculator per calculator type and hands out the one chosen by type. The constructors
 * fill the calculator fields first, then select one, and may attach loggers to the selected one.
 * getCalculator returns that same instance on every call, not a new one.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.util.memory
{
	/// <summary>
	/// Factory to create different type of calculators
	/// </summary>
	public class MemoryCalculatorFactory
	{

		private IMemoryCalculator advancedCalculator;
		private IMemoryCalculator standardCalculator;
		private IMemoryCalculator depthBoundCalculator;
		private IMemoryCalculator reflectionCalculator;
		private IMemoryCalculator nullCalculator;
		private IMemoryCalculator calculator;
		/// <summary>
		/// initCalculators has to run before setCalculatorType, because the switch reads the fields
		/// that initCalculators fills.
		/// </summary>
		public MemoryCalculatorFactory(Instrumentation instrumentation, AlviRel.Log.ILogger logger, CalculatorType? type)
		{
			initCalculators(instrumentation, logger);
			setCalculatorType(type);
		}

		public MemoryCalculatorFactory(Instrumentation instrumentation, AlviRel.Log.ILogger logger, CalculatorType? type, IObjectContentLogger contentLogger, IObjectSummaryLogger summaryLogger)
		{
			initCalculators(instrumentation, logger);
			setCalculatorType(type);
			// The loggers go only to the calculator selected at this point, so a later
			// setCalculatorType call switches to an instance that this constructor did not give
			// loggers to.
			calculator.setContentLogger(contentLogger);
			calculator.setSummaryLogger(summaryLogger);
		}

		private void initCalculators(Instrumentation instrumentation, AlviRel.Log.ILogger logger)
		{
			this.advancedCalculator = new calc.AdvancedMemoryCalculator(instrumentation, logger);
		}

		public enum CalculatorType
		{
			ADVANCED,
			STANDARD,
			DEPTH_BOUND,
			REFLECTION,
			NULL
		}

		public virtual void setCalculatorType(CalculatorType? type)
		{
			// A null type leaves the current selection as it is, and right after construction that
			// is the field's default null.
			if (type != null)
			{
				switch (type)
				{
					case CalculatorType.ADVANCED:
						this.calculator = advancedCalculator;
						break;
					case CalculatorType.STANDARD:
						this.calculator = standardCalculator;
						break;
					case CalculatorType.DEPTH_BOUND:
						this.calculator = depthBoundCalculator;
						break;
					case CalculatorType.REFLECTION:
						this.calculator = reflectionCalculator;
						break;
					case CalculatorType.NULL:
						this.calculator = nullCalculator;
						break;
				}
			}
		}

		public virtual IMemoryCalculator getCalculator()
		{
			// This is the shared instance kept by the factory, so limits or loggers set on it also
			// apply to later callers.
			return calculator;
		}
	}
}
