/*
 * Tells whether a string matches a floating-point pattern. The pattern is built once, during
 * static initialization, by joining five string parts and passing them to bt.os. isDouble takes a
 * matcher from a thread-local holder, points it at the input, reads the match result, and always
 * repoints it at another input before returning.
 */
using AlviRel.Coordinator;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;

namespace com.alvirel.ee.service.analytics.common
{
	public abstract class NumberMatcher
	{

		/// <summary>
		/// Built once when the type is initialized; the order of the five parts in
		/// buildFloatingPointPattern decides the final pattern text.
		/// </summary>
		internal static readonly bt floatingPointPattern = buildFloatingPointPattern();

		private static bt buildFloatingPointPattern()
		{
			string head = we.o(737626328, 5, 11);
			string headPart = head + br.s(1, 6, 8, 1011679963);
			string middle = ErrorConfiguration.j(2, 847573337, typeof(TransactionExitPointTypeHelper), '\u00D7');
			string middlePart = CustomExitPointDefinition.k(11L, 5, 543345229) + middle + we.o(737626277, 2, 15);
			string[] parts = new string[5];
			parts[0] = CoordinatorService.uf.d(7, 1880723488, null);
			parts[1] = headPart;
			parts[2] = ErrorConfiguration.j(7, 847568752, typeof(ThreadChainParserUtil), '\u0005');
			parts[3] = middlePart;
			parts[4] = ty.j(null, 3, 1, 1277665472);
			string pattern = string.Concat(parts);
			return bt.os(pattern);
		}

		/// <summary>
		/// A private constructor on an abstract class means the type can be neither created nor
		/// subclassed from outside, so only its static members are used.
		/// </summary>
		private NumberMatcher()
		{
		}

		/// <summary>
		/// Each thread gets its matcher from this holder, so concurrent isDouble calls do not share
		/// matcher input.
		/// </summary>
		private static readonly ClearableThreadLocal<ba> matchers = new TlsFloatingPointMatcher();




		public static bool isDouble(string @string)
		{
			var matcher = matchers.get();

			// The finally block repoints this thread's matcher away from the caller's string
			// whether matching returns or throws.
			try
			{
				matcher.cx(@string);
				return matcher.aa();
			}
			finally
			{
				matcher.cx(yi.l(null, 1289255312, '\u00AD', 6));
			}
		}
	}
}
