/*
 * Evaluates a ${...} segment of a parsed expression by passing the stored reference text and the
 * target to ReflectionUtility's getter lookup, then appending the result's string form to the
 * previous segment's output. Any failure during the lookup or concatenation is logged at debug
 * level and rethrown as a RuntimeExpressionError.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;

namespace com.alvirel.ee.agent.util.expression.eval
{

	internal class TargetReferenceEvalSegment : IEvalSegment
	{
		protected internal static ILogger logger = new LazyLogger("com.alvirel." + typeof(TargetReferenceEvalSegment).Name);

		private readonly string originalExpression;
		
		internal TargetReferenceEvalSegment(String expression) : base()
		{
			this.originalExpression = expression;
		}

        public virtual object evaluate(object target, object resultOfPreviousSegment)
		{
			String value = null;
			try
			{
				Object resultOfNextSegment = ReflectionUtility.invokeSimpleGetterRecursiveWithString(target, originalExpression, null, true);
                // A null lookup result becomes the literal text "null" rather than being skipped,
                // so "x=${a}" with a null a yields "x=null".
                String stringResultOfNextSegment = resultOfNextSegment != null ? resultOfNextSegment.ToString() : "null";
                if (resultOfPreviousSegment != null)
				{
					value = resultOfPreviousSegment.ToString() + stringResultOfNextSegment;
				}
				else
				{
					value = stringResultOfNextSegment;
				}
			}
			catch (Exception e)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug(e, $"Exception {e.ToString()}" + " caught trying to evaluate expression \"" + originalExpression + "\"");
				}
				// The error is thrown rather than returned as the value, so the caller's catch
				// block handles it.
				throw new RuntimeExpressionError(e);
			}

			return value;
		}

		
		public override string ToString()
		{
			return base.ToString() + "  expression: " + originalExpression;
		}
	}
}
