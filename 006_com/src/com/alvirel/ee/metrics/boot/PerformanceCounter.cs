/*
 * Models a metric counter identified by a navigation path, a category, an optional instance and a
 * counter name, and parses such counters from pipe-separated strings. Each constructor caches a
 * string form, which is the nav's own string, then the category, a ':'-joined instance and a
 * '|'-joined counter name; GetHashCode uses that string. parse passes any string with a separator
 * past index 0 to PerformanceCounterFactory, which turns the first token into the nav and the
 * middle tokens into links. The last two tokens become the category-and-instance chunk and the
 * counter name.
 */
using System;
using System.Text;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.exceptionop;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.metrics.boot
{
	// --------------------------------------------------------------------------------------------

	public class PerformanceCounter
	{
		/// <summary>
		/// String and char forms of the same separators: ':' splits a category from its instance,
		/// and '|' separates path pieces and the counter name.
		/// </summary>
		public const string CATEGORY_INSTANCE_SEPARATOR = ":";
		public const string METRIC_PATH_SEPARATOR = "|";

		public const char CATEGORY_INSTANCE_SEPARATOR_CHAR = ':';
		public const char METRIC_PATH_SEPARATOR_CHAR = '|';

		private readonly string category;
		private readonly string instanceName;

		// name of this counter
		private readonly string counterName;
		private readonly string stringRepresentation;
		private CategoryNav categoryNav;

		public PerformanceCounter(CategoryNav categoryNav, string category, string instanceName, string counterName)
		{
			this.categoryNav = categoryNav;
			this.category = category;
			this.instanceName = instanceName;
			this.counterName = counterName;
			// Cached once here, so later changes to the CategoryNav object are not reflected in
			// this string.
			this.stringRepresentation = buildStringRepresentation();
		}

	  public PerformanceCounter(CategoryNav categoryNav, string category, string counterName)
	  {
		this.categoryNav = categoryNav;
		this.category = category;
		this.instanceName = null;
		this.counterName = counterName;
		this.stringRepresentation = buildStringRepresentation();
	  }

	  public PerformanceCounter(CategoryNav categoryNav, string counterName)
	  {
		// The given nav's last link supplies category and instance, and the nav without that link
		// becomes the stored path.
		this.categoryNav = categoryNav.getNavWithoutLastLink();
		this.category = categoryNav.getLastCategoryName();
		this.instanceName = categoryNav.getLastInstanceName();
		this.counterName = counterName;
		this.stringRepresentation = buildStringRepresentation();
	  }

	  public PerformanceCounter(CategoryNav categoryNav, string counterName, int percentile)
	  {
		this.categoryNav = categoryNav.getNavWithoutLastLink();
		this.category = categoryNav.getLastCategoryName();
		this.instanceName = categoryNav.getLastInstanceName();
		this.counterName = counterName;
		// Same split as the previous constructor, but the string form puts an ordinal percentile
		// before the counter name.
		this.stringRepresentation = buildStringRepresentation(percentile);
	  }


		/// <returns> the category </returns>
		public virtual string getCategory()
		{
			return category;
		}

		/// <returns> the instanceName </returns>
		public virtual string getInstanceName()
		{
			return instanceName;
		}

		/// <returns> the categoryNav </returns>
		public virtual CategoryNav getMetricPath()
		{
			return categoryNav;
		}

		/// <returns> the counterName </returns>
		public virtual string getCounterName()
		{
			return counterName;
		}

		/// <returns> the strRep </returns>
		public virtual string getStringRepresentation()
		{
			return stringRepresentation;
		}

		private string buildStringRepresentation()
		{
			StringBuilder buf = new StringBuilder(200);
			
			// Example: nav string N, category Proc, instance 0 and counter CPU give N followed by
			// Proc:0|CPU; a null category or instance is simply left out.
			buf.Append(categoryNav.getStringRepresentation());
			
			if (category != null)
			{
				buf.Append(category);
			}

			if (instanceName != null)
			{
				buf.Append(CATEGORY_INSTANCE_SEPARATOR).Append(instanceName);
			}

			buf.Append(METRIC_PATH_SEPARATOR).Append(counterName);

			return buf.ToString();
		}

	  private string buildStringRepresentation(int percentile)
	  {
		StringBuilder buf = new StringBuilder(200);

		buf.Append(categoryNav.getStringRepresentation());

		if (category != null)
		{
		  buf.Append(category);
		}

		if (instanceName != null)
		{
		  buf.Append(CATEGORY_INSTANCE_SEPARATOR).Append(instanceName);
		}

		string suffix;

		// Only exactly 1, 2 and 3 get st, nd and rd, and every other value gets th, so percentile
		// 95 with counter Latency ends in |95th Latency.
		if (percentile == 1)
		{
		  suffix = "st ";
		}
		else if (percentile == 2)
		{
		  suffix = "nd ";
		}
		else if (percentile == 3)
		{
		  suffix = "rd ";
		}
		else
		{
		  suffix = "th ";
		}

	buf.Append(METRIC_PATH_SEPARATOR).Append(percentile).Append(suffix).Append(counterName);

	return buf.ToString();
	  }

		public override string ToString()
		{
			StringBuilder buf = new StringBuilder();
			buf.Append("Metric - \n\n").Append(categoryNav).Append("\n\n");

			if (category != null)
			{
				buf.Append(" My Category[").Append(category).Append("]\n");
			}

			if (instanceName != null)
			{
				buf.Append(" My Instance Name[").Append(instanceName).Append("]\n");
			}

			buf.Append(" My Counter Name[").Append(counterName).Append("]\n");

			return buf.ToString();
		}


		public override int GetHashCode()
		{
			return getStringRepresentation().GetHashCode();
		}


		public override bool Equals(object o)
		{
			if (!(o is PerformanceCounter))
			{
				return false;
			}

			PerformanceCounter thatPC = (PerformanceCounter) o;
			// Compares the four identity fields directly; string.Equals handles a null category or
			// instance, while counterName must be non-null because its Equals is called on it.
			return string.Equals(category, thatPC.category) && 
				string.Equals(instanceName, thatPC.instanceName) && 
				counterName.Equals(thatPC.counterName) &&
				categoryNav.Equals(thatPC.categoryNav);
		}

		public static PerformanceCounter parse(string metricString)
		{
			if (metricString == null)
			{
				// A null input yields a counter with an empty nav, category and counter name
				// rather than an exception.
				return new PerformanceCounter(new CategoryNav(""), "", "");
			}
			// No separator, or one only at index 0, means the whole string serves as nav, category
			// and counter name; parse("CPU") gives all three as CPU.
			if (metricString.IndexOf(METRIC_PATH_SEPARATOR) <= 0)
			{
				return new PerformanceCounter(new CategoryNav(metricString), metricString, metricString);
			}

			return PerformanceCounterFactory.createPerformanceCounter(metricString);
		}

	}

	// --------------------------------------------------------------------------------------------

	internal class PerformanceCounterFactory
	{
		private PerformanceCounterFactory()
		{
		}

		internal static PerformanceCounter createPerformanceCounter(string metricString)
		{
			IStringTokenizer stk = StringOperations.createStringTokenizer(metricString, PerformanceCounter.METRIC_PATH_SEPARATOR);

			int totalTokens = stk.countTokens();
			// Fewer than three tokens cannot supply a nav, a last chunk and a counter name, so the
			// whole string is reused for each.
			if (totalTokens < 3)
			{
				return new PerformanceCounter(new CategoryNav(metricString), metricString, metricString);
			}
			CategoryNav monitorNav = new CategoryNav(stk.nextToken());
			PerformanceCounter performanceCounter;
			// Trace for Root|Proc|Thread:7|CPU (four tokens): Root starts the nav and the loop
			// runs once, adding link Proc. Thread:7 then splits into category Thread and instance
			// 7, and CPU is the counter name.
			int i = 1;
			// Only middle tokens are taken as links, so with exactly three tokens no link is added.
			while (i < (totalTokens  - 2))
			{
				string token;
				// A tokenizer failure is logged and falls back to the whole-string counter, like
				// the other malformed cases.
				try
				{
					token = stk.nextToken();
				}
				catch (System.Exception ex)
				{
					ExceptionOperations.printStackTrace(ex);
					return new PerformanceCounter(new CategoryNav(metricString), metricString, metricString);
				}
				i++;
				CategoryLink catLink;
				// Splits at the first colon only when it is past index 0: Proc:a:b gives category
				// Proc and instance a:b, while :x stays a plain link named :x.
				if (token.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR) > 0)
				{
					//separate category and instance name
					string category = token.Substring(0, token.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR));
					string instance = token.Substring(token.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR) + 1, token.Length - (token.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR) + 1));

					catLink = new CategoryLink(category, instance);
				}
				else
				{
					catLink = new CategoryLink(token);
				}
				monitorNav.addMetricLink(catLink);

			}

			// After the loop, exactly two tokens remain: this chunk and the counter name.
			string strLastCatChunk = stk.nextToken();

			//the last guy in the path
			if (strLastCatChunk.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR) > 0)
			{
				//separate category and instance name
				string category2 = strLastCatChunk.Substring(0, strLastCatChunk.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR));
				string instance2 = strLastCatChunk.Substring(strLastCatChunk.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR) + 1, strLastCatChunk.Length - (strLastCatChunk.IndexOf(PerformanceCounter.CATEGORY_INSTANCE_SEPARATOR) + 1));
				//next token is the counter name
				string counterName = stk.nextToken();

				performanceCounter = new PerformanceCounter(monitorNav, category2, instance2, counterName);
			}
			else
			{
				//next token is the counter name
				string counterName = stk.nextToken();

				performanceCounter = new PerformanceCounter(monitorNav, strLastCatChunk, counterName);
			}

			return performanceCounter;
		}
	}
}
