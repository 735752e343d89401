/*
 * Evaluates a fixed-text segment of a parsed expression and ignores the target object.
 */
using System;

namespace com.alvirel.ee.agent.util.expression.eval
{


	internal class ConstantStringEvalSegment : IEvalSegment
	{
		private string constantString;
		
		internal ConstantStringEvalSegment(String constantString) : base()
		{
			this.constantString = constantString;
		}

		public virtual object evaluate(Object target, Object resultOfPreviousSegment)
		{
			String value = null;
			// A null previous result means this is the first segment, so the text stands alone;
			// with previous "a" and constant "b" the result is "ab".
			if (resultOfPreviousSegment != null)
			{
				value = resultOfPreviousSegment.ToString() + constantString;
			}
			else
			{
				value = constantString;
			}
			return value;
		}
	}

}
