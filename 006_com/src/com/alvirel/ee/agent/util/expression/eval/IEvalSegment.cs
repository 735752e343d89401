/*
 * Evaluates one expression segment from the target and the previous segment's result.
 */
using System;
namespace com.alvirel.ee.agent.util.expression.eval
{
	public interface IEvalSegment
	{
		System.Object evaluate(System.Object target, System.Object resultOfPreviousSegment);
	}
}
