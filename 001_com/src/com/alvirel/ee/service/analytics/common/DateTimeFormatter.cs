/*
 * Formats instants as text with a fixed pattern in the en-US culture. The instant is either the
 * current clock or a count of milliseconds since the Unix epoch.
 */
using com.alvirel.ee.util.culture;
using System;
using System.Text;

namespace com.alvirel.ee.service.analytics.common
{
	/// <summary>
	/// Converts `System.DateTime` instances into strings with a date/time format.
	/// </summary>
	public class DateTimeFormatter {
	    /// <summary>
	    /// The trailing +0000 is literal text in the pattern and is not computed from the time
	    /// kind.
	    /// </summary>
	    private const string DefaultDateTimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fff+0000";
	    private const DateTimeKind DefaultTimeZone = DateTimeKind.Utc;
	    private static readonly DateTime Epoch = new DateTime(1970, 1, 1);
	    private readonly string _dateFormat;
	    private readonly DateTimeKind _timeZone;

	    public DateTimeFormatter() : this(DefaultDateTimeFormat, DefaultTimeZone) {
	    }

	    public DateTimeFormatter(string dateFormat, DateTimeKind timeZone) {
	        _timeZone = timeZone;
	        _dateFormat = dateFormat;
	    }

	    public void formatCurrentTimeInto(StringBuilder destination) {
	        // Only this method reads _timeZone, choosing between the UTC and the local clock.
	        var now = _timeZone == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now;
	        FormatInternal(now, destination);
	    }

	    public string format(long timeInMillis) {
	        var stringBuilder = new StringBuilder();
	        // The milliseconds are added to the epoch as a TimeSpan, so 1500 formats with 01.500
	        // as its seconds and fraction. _timeZone plays no part here.
	        FormatInternal(Epoch + System.TimeSpan.FromMilliseconds(Convert.ToDouble(timeInMillis)), stringBuilder);
	        return stringBuilder.ToString();
	    }

	    private void FormatInternal(DateTime time, StringBuilder destination) {
	        destination.Append(time.ToString(_dateFormat, CultureInfoRetriever.EnUsCulture));
	    }
	}
}
