/*
 * Extends the base writers with a size cap on text. Null, booleans and values that pass the
 * numeric check go unchanged to AppendValue. Every other value's text is passed to the limiter,
 * which gives a cut offset. When the text is cut and there is room, the abbreviation suffix fills
 * the end of the kept part.
 */
using com.alvirel.ee.service.analytics.collector.limiter;
using System.Text;
namespace com.alvirel.ee.service.analytics.collector
{
	public abstract class DynamicFieldSpy : AbstractSpy
	{

		protected internal static readonly string ABBREVIATION_SUFFIX = AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(1, 1185801717, 0, typeof(AlviRel.Coordinator.Instrumentors.AzureQueueExitInstrumentor));
		protected internal stringSizeLimiter charSequenceSizeLimiter;
		protected internal DynamicFieldSpy(stringSizeLimiter charSequenceSizeLimiter)
		{
			this.charSequenceSizeLimiter = charSequenceSizeLimiter;
		}
		internal virtual StringBuilder AppendLimitedValue(StringBuilder b, object value)
		{
			if (value == null || com.alvirel.ee.util.reflect.ho.cd(value) || value is bool)
			{
				return AbstractSpy.AppendValue(b, value);
			}
			if (value is string)
			{
				AppendLimitedString(b, (string)value);
			}
			else
			{
				AppendLimitedString(b, value.ToString());
			}
			return b;
		}
		/// <summary>
		/// A negative offset means no cut. With start 0, offset 20 and a suffix of k characters,
		/// where k is less than 20, characters 0 to 20-k are kept and the suffix is escaped after
		/// them, so the written body is still 20 characters long.
		/// </summary>
		internal virtual void AppendLimitedString(StringBuilder b, string value, int start, int end)
		{
			int limitedOffset = charSequenceSizeLimiter.getSizeLimitedOffset(value, start, end);
			if (limitedOffset < 0)
			{
				AbstractSpy.AppendString(b, value, start, end);
				return;
			}
			int length = limitedOffset - start;
			int suffixLength = ABBREVIATION_SUFFIX.Length;
			// When the kept length does not exceed the suffix length, the text is cut at the
			// offset with no suffix, because the marker would replace all of the content.
			if (length > suffixLength)
			{
				AbstractSpy.AppendString(b, value, start, limitedOffset - ABBREVIATION_SUFFIX.Length, ABBREVIATION_SUFFIX);
				return;
			}
			AbstractSpy.AppendString(b, value, start, limitedOffset);
		}
		private void AppendLimitedString(StringBuilder b, string value)
		{
			AppendLimitedString(b, value, 0, value.Length);
		}
	}
}
