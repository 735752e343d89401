using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Log;

namespace com.alvirel.ee.agent.util.expression.eval
{
    using ADConcurrentHashMap = com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, ParsedExpression>;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;


	/// <summary>
	/// A template such as "id=${name}" split into constant and property-reference segments, cached
	/// per expression string.
	/// </summary>
	public class ParsedExpression
	{
		protected internal static ILogger logger = new LazyLogger("com.alvirel." + typeof(ParsedExpression).Name);

		/// <summary>
		/// Marker <seealso cref="ParsedExpression"/> object whose presence in the result of a call to parse tells the caller
		/// that there was errors encountered in trying to parse the expression </summary>
		/// <seealso cref= ParsedExpression#parse(String) </seealso>
		private static readonly ParsedExpression INVALID_EXPRESSION = new ParsedExpression(null);

		/// <summary>
		/// Cache that holds expression strings mapped to their respective <seealso cref="ParsedExpression"/> object.
		/// </summary>
		private static ADConcurrentHashMap mapOfParsedExpressions = new ADConcurrentHashMap();

		private const byte SEGMENT_TYPE_CONSTANT_STRING = 1;

		private const byte SEGMENT_TYPE_TARGET_REFERENCE = 2;

		private IEvalSegment[] segments;

		private String originalExpression;

		/// <summary>
		/// Initially in devolopment we are throwing <seealso cref="RuntimeExpressionError"/> for all exceptions encountered during expression
		/// evaluation.  This is going to generate a lot of error logging.  In an effort to lessen the noise, <seealso cref="RuntimeExpressionError"/>
		/// instances will know if they are encountered multiple times.
		/// 
		/// This boolean is used to set the previouslyHadRuntimeException of newly constructed <seealso cref="RuntimeExpressionError"/> instances
		/// </summary>
		private volatile bool previousRuntimeError = false;

		private ParsedExpression(IEvalSegment[] segments)
		{
			this.segments = segments;
		}

		/// <summary>
		/// Main entry point for creating/retrieving a <seealso cref="ParsedExpression"/> instance</summary>
		/// <param name="expression"> </param>
		/// <returns> </returns>
		/// <exception cref="InvalidExpressionException"> If the given expression can't be properly parsed </exception>
		public static ParsedExpression getParsedExpression(String expression)
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Received expression: {expression}");
			}

			// Cache lookup comes first so each distinct expression string is parsed only once.
			ParsedExpression parsedExpression = mapOfParsedExpressions.get(expression);
			if (parsedExpression == null)
			{
				try
				{
					parsedExpression = parse(expression);
					mapOfParsedExpressions.put(expression, parsedExpression);
				}

				catch (InvalidExpressionException e)
				{
					// A failed parse caches the shared marker so later calls fail fast without
					// parsing again.
					mapOfParsedExpressions.put(expression, INVALID_EXPRESSION);
					throw e;

				}
			}
			else if (parsedExpression == INVALID_EXPRESSION)
			{
				// Thrown with the repeating flag for expressions already known to be invalid.
				throw new InvalidExpressionException(expression, "Error previously found in exception", true);
			}

			return parsedExpression;
		}

		/// <summary>
		/// Splits the text into alternating constant and "${...}" reference segments. Example:
		/// "a${b}c" gives the constant "a", the reference "b" and the constant "c".
		/// </summary>
		public static ParsedExpression parse(String expression)
		{
			char[] charactersOfExpression = expression.ToCharArray();
			IList<IEvalSegment> segments = new List<IEvalSegment>();

			StringBuilder stringAccumulator = new StringBuilder();
			int index = -1;
            byte segmentType = SEGMENT_TYPE_CONSTANT_STRING;
			while (++index < charactersOfExpression.Length)
			{
				// "${" only opens a reference when at least one character follows the brace, so a
				// trailing "${" is kept as literal text.
				if (charactersOfExpression[index] == '$' && index < charactersOfExpression.Length - 2 && charactersOfExpression[index + 1] == '{')
				{
					if (segmentType == SEGMENT_TYPE_TARGET_REFERENCE)
					{
						throw new InvalidExpressionException(expression, "Nested \"${}\" expression found");
					}
					// Pending constant text is flushed before the reference starts so segment
					// order follows the text.
					if (stringAccumulator.Length > 0 && segmentType == SEGMENT_TYPE_CONSTANT_STRING)
					{
						segments.Add(createSegment(segmentType, stringAccumulator.ToString()));
						stringAccumulator = new StringBuilder();
					}

					segmentType = SEGMENT_TYPE_TARGET_REFERENCE;
					// Skips the "{" so it does not enter the reference name.
					index++;
				}
				else if (charactersOfExpression[index] == '}')
				{
					if (segmentType != SEGMENT_TYPE_TARGET_REFERENCE)
					{
						throw new InvalidExpressionException(expression, "Found \"}\" without prior \"${\"");
					}

					// An empty "${}" still yields a reference segment with an empty name.
					segments.Add(createSegment(segmentType, stringAccumulator.ToString()));
					stringAccumulator = new StringBuilder();
					segmentType = SEGMENT_TYPE_CONSTANT_STRING;

				}
				else
				{
					if (segmentType != SEGMENT_TYPE_TARGET_REFERENCE)
					{
						segmentType = SEGMENT_TYPE_CONSTANT_STRING;
					}

					stringAccumulator.Append(charactersOfExpression[index]);
				}
			}

			// Leftover text is a trailing constant, or an unclosed reference if still inside "${".
			if (stringAccumulator.Length > 0)
			{
				if (segmentType == SEGMENT_TYPE_CONSTANT_STRING)
				{
					segments.Add(createSegment(segmentType, stringAccumulator.ToString()));
				}
				else
				{
					throw new InvalidExpressionException(expression, "Found \"${\" without following \"}\"");
				}
			}

			return new ParsedExpression(CollectionHelper.collectionToArray(segments, new IEvalSegment[segments.Count]));
		}

        private static IEvalSegment createSegment(byte segmentType, String segmentText)
		{
			IEvalSegment segment = null;
			switch (segmentType)
			{
				case SEGMENT_TYPE_CONSTANT_STRING:
					segment = new ConstantStringEvalSegment(segmentText);
					break;

				case SEGMENT_TYPE_TARGET_REFERENCE:
					segment = new TargetReferenceEvalSegment(segmentText);
					break;
			}

			return segment;
		}

		/// 
		/// <param name="target"> </param>
		/// <returns> </returns>
		/// <exception cref="RuntimeExpressionError"> </exception>
		public virtual object evaluate(object target)
		{
			object value = null;

			try
			{
				// Each segment receives the result so far and appends to it, so the last value is
				// the whole string.
				foreach (IEvalSegment segment in segments)
				{
					value = segment.evaluate(target, value);
				}

				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Return value for expression \"{originalExpression}\" is {value}");
				}
			}

			catch (RuntimeExpressionError e)
			{
				// The first runtime error for this expression is flagged non-repeating and every
				// later one repeating.
				e.setRepeatingException(previousRuntimeError);
				previousRuntimeError = true;
				throw e;
			}

			return value;
		}

		public override string ToString()
		{
			return base.ToString() + "  expression: " + originalExpression;
		}
	}
}
