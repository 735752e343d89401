/*
 * Writes values into a StringBuilder as bracketed, comma-separated text, with string bodies
 * written one character at a time through an escape table. AppendValue picks the form from the
 * value's type. Numeric-looking text goes through AppendNumberOrString, which writes it bare only
 * when it passes both a character scan and NumberMatcher.isDouble; otherwise it falls back to
 * AppendString. The static helpers keep no state, so each one works only on the builder it is
 * given and returns after appending.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.service.analytics.common;
using com.ralbevel.ee.dto.pb;
using System.Collections.Generic;
using System.Text;
namespace com.alvirel.ee.service.analytics.collector
{
	public abstract class AbstractSpy
	{
		/// <summary>
		/// Plain holder for an element, its position, a call graph and a flag, with no logic of its
		/// own; every field starts at its default value.
		/// </summary>
		internal sealed class CallEntry
		{
			internal CallElement Element;
			internal int Position;
			internal HotspotCallGraph CallGraph;
			internal bool Flag;
			internal CallEntry()
			{
			}
		}
		/// <summary>
		/// For example, a builder holding {"a":1 (length 6, ending in '1') gets the separator,
		/// while {"a":[ does not.
		/// </summary>
		internal static void AppendSeparatorIfNeeded(StringBuilder b)
		{
			int length = b.Length;
			// Builders of two characters or fewer never get a separator. The check looks at the
			// last character for both '{' and '['.
			if (length > 2 && b[length - 1] != '{' && b[length - 1] != '[')
			{
				b.Append(AlviRel.Utils.Wrappers.br.s(1, 28, 3, 1011680038));
			}
		}
		/// <summary>
		/// The value must not be null here, because its Length is read before the null check in the
		/// overload below.
		/// </summary>
		internal static void AppendString(StringBuilder b, string value)
		{
			AppendString(b, value, 0, value.Length);
		}
		internal static void AppendString(StringBuilder b, string value, int start, int end)
		{
			AppendString(b, value, start, end, null);
		}
		/// <summary>
		/// Writes value[start..end), then the suffix if one is given, between an opening and a
		/// closing piece of text, and escapes each character. Because the suffix goes before the
		/// closing text, a cut string and its marker form one value. A null value or an empty range
		/// writes one fixed text instead, and the suffix is dropped.
		/// </summary>
		internal static void AppendString(StringBuilder b, string value, int start, int end, string suffix)
		{
			if (value == null || start == end)
			{
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255318, 'þ', 3));
				return;
			}
			b.Append(AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(8, 1185801666, end, typeof(AgentEventData)));
			for (int i = start; i < end; i++)
			{
				AppendEscapedChar(b, value[i]);
			}
			if (suffix != null)
			{
				for (int i = 0; i < suffix.Length; i++)
				{
					AppendEscapedChar(b, suffix[i]);
				}
			}
			b.Append(AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(6, 1185801676, start, typeof(com.alvirel.ee.util.enums.xt)));
		}
		/// <summary>
		/// Writes the range bare when it looks like a number and quoted-style through AppendString
		/// when it does not. An empty range fails at once, so it is written the same way as a null
		/// value.
		/// </summary>
		internal static void AppendNumberOrString(StringBuilder b, string value, int start, int end)
		{
			int exponents = 0;
			int dots = 0;
			int minuses = 0;
			bool isNumber = start < end;
			// The loop stops early once any of the three counters reaches 2 or a character other
			// than E, e, '.' or '-' is not a digit. For "1.5e-3" every counter ends at 1 and all
			// other characters are digits, so it stays a candidate; for "1-2-3" the second '-'
			// ends the loop.
			for (int i = start; i < end && exponents < 2 && dots < 2 && minuses < 2 && isNumber; i++)
			{
				char ch = value[i];
				switch (ch)
				{
				case 'E':
				case 'e':
					exponents++;
					break;
				case '.':
					dots++;
					break;
				case '-':
					minuses++;
					break;
				default:
					isNumber = char.IsDigit(ch);
					break;
				}
			}
			// The counts must be checked again because the loop can exit with a counter already at
			// 2 while isNumber is still true.
			isNumber = exponents < 2 && dots < 2 && minuses < 2 && isNumber;
			string number = null;
			if (isNumber)
			{
				number = value.Substring(start, end - start);
				// The scan alone accepts strings such as "-." or "1-2", so isDouble makes the
				// final decision on the extracted substring.
				isNumber = NumberMatcher.isDouble(number);
			}
			if (isNumber)
			{
				b.Append(number);
				return;
			}
			AppendString(b, value, start, end);
		}
		/// <summary>
		/// Null gets a fixed text. A value that passes the first check is turned into text and
		/// tried as a number. Booleans get one of two fixed texts. Strings are written as they are,
		/// and any other object is written through its ToString result. The same builder is
		/// returned so that calls can be chained.
		/// </summary>
		internal static StringBuilder AppendValue(StringBuilder b, object value)
		{
			if (value == null)
			{
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255325, 'E', 8));
				return b;
			}
			// If the converted text fails the number test, AppendNumberOrString still writes it as
			// a string, so nothing passed through this branch is lost.
			if (com.alvirel.ee.util.reflect.ho.cd(value))
			{
				string text = com.alvirel.ee.util.stringop.ox.qc(value) as string;
				AppendNumberOrString(b, text, 0, text.Length);
			}
			else if (value is bool)
			{
				b.Append((bool)value ? AlviRel.Coordinator.CoordinatorService.uf.d(0, 1880733916, null) : AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185805713, 8, typeof(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.AMetricAggregatorFactory)));
			}
			else if (value is string)
			{
				AppendString(b, (string)value);
			}
			else
			{
				AppendString(b, value.ToString());
			}
			return b;
		}
		/// <summary>
		/// Consumes the enumerator to its end, so the caller cannot iterate it again without
		/// resetting it.
		/// </summary>
		internal static StringBuilder AppendArray(StringBuilder b, IEnumerator<string> values)
		{
			if (values == null)
			{
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255317, 'D', 0));
				return b;
			}
			b.Append('[');
			int count = 0;
			while (values.MoveNext())
			{
				object item = values.Current;
				// Null elements fail this test and are skipped without a comma, so a, null, b is
				// written as two items with one separator.
				if (item is string)
				{
					if (count > 0)
					{
						b.Append(',');
					}
					AppendValue(b, (string)item);
					count++;
				}
			}
			b.Append(']');
			return b;
		}
		/// <summary>
		/// Each character from U+0000 to U+001F, and each of '"', '/' and '\\', is replaced by its
		/// own text from a helper call. Every other character is appended unchanged.
		/// </summary>
		private static void AppendEscapedChar(StringBuilder b, char c)
		{
			switch (c)
			{
			case '\0':
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(15L, 7, 1859159423));
				return;
			case '\u0001':
				b.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(0L, 8, 543344977));
				return;
			case '\u0002':
				b.Append(AlviRel.Utils.Wrappers.br.s(6, 0, 8, 1011679909));
				return;
			case '\u0003':
				b.Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737626242, 2, 5));
				return;
			case '\u0004':
				b.Append(AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(8, 1185801675, 3, typeof(com.alvirel.ee.agent.appagent.services.objectmonitor.operations.BaseAgentOperationsManager)));
				return;
			case '\u0005':
				b.Append(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(5L, 2, 1655681315, 7L));
				return;
			case '\u0006':
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247450, 'Ò', 2));
				return;
			case '\u0007':
				b.Append(AlviRel.Coordinator.CoordinatorService.uf.d(3, 1880723513, null));
				return;
			case '\u0008':
				b.Append(AlviRel.Utils.Wrappers.br.s(5, 6, 5, 1011679917));
				return;
			case '\t':
				b.Append(AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(6, 1185801672, 5, typeof(com.alvirel.ee.agent.appagent.services.snapshot.spi.ITransactionSnapshotServiceBase)));
				return;
			case '\n':
				b.Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737626265, 4, 1));
				return;
			case '\u000B':
				b.Append(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 10, 1, 1277671237));
				return;
			case '\u000C':
				b.Append(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(0L, 3, 1655681317, 6L));
				return;
			case '\r':
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247446, c, 1));
				return;
			case '\u000E':
				b.Append(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(5, 847573498, typeof(com.alvirel.ee.controller.api.dto.ClassFieldDefinition), '\u007F'));
				return;
			case '\u000F':
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(15L, 2, 1859159395));
				return;
			case '\u0010':
				b.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 2, 543344930));
				return;
			case '\u0011':
				b.Append(AlviRel.Utils.Wrappers.br.s(2, 23, 12, 1011679896));
				return;
			case '\u0012':
				b.Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737626252, 3, 8));
				return;
			case '\u0013':
				b.Append(AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185801694, 5, typeof(com.alvirel.ee.util.clock.vv.bf)));
				return;
			case '\u0014':
				b.Append(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(10L, 1, 1655681436, 7L));
				return;
			case '\u0015':
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247461, c, 4));
				return;
			case '\u0016':
				b.Append(AlviRel.Coordinator.CoordinatorService.uf.d(0, 1880723469, null));
				return;
			case '\u0017':
				b.Append(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 2, 2, 1277671272));
				return;
			case '\u0018':
				b.Append(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(6, 847573474, typeof(AlviRel.Coordinator.Instrumentors.MicrosoftServiceBusQueueExitInstrumentor), 'å'));
				return;
			case '\u0019':
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(8L, 7, 1859159405));
				return;
			case '\u001A':
				b.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(6L, 6, 543344945));
				return;
			case '\u001B':
				b.Append(AlviRel.Utils.Wrappers.br.s(7, 27, 2, 1011679894));
				return;
			case '\u001C':
				b.Append(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737626223, 2, 1));
				return;
			case '\u001D':
				b.Append(AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(5, 1185801680, 6, typeof(Ionic.Zip.CountingStream)));
				return;
			case '\u001E':
				b.Append(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(7L, 2, 1655681510, 1L));
				return;
			case '\u001F':
				b.Append(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289247468, c, 2));
				return;
			case '"':
				b.Append(AlviRel.Coordinator.CoordinatorService.uf.d(1, 1880723518, null));
				return;
			case '/':
				b.Append(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847573469, typeof(Ionic.Zip.WriteDelegate), c));
				return;
			default:
				// The backslash is handled here instead of in its own case, with the same effect:
				// a replacement text followed by an immediate return.
				if (c == '\\')
				{
					b.Append(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 9, 0, 1277671353));
					return;
				}
				b.Append(c);
				return;
			}
		}
	}
}
