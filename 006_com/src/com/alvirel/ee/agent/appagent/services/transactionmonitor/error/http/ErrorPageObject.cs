/*
 * Represents one occurrence of a configured error page, built from an ErrorPageConfig and a
 * context string. The key joins the config name and context, so occurrences differ by context;
 * getSummary assembles localized display text once and caches it.
 */
using System.Text;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http
{
	/// <summary>
	/// Error pages
	/// </summary>
	public class ErrorPageObject : StringError
	{
	  private static readonly string ERROR_PAGE_DISPLAYSTRING = Instrumentation.CONTEXT.getInstrumentationMessageString("instrum.err.page.error");
	  private static readonly string ERROR_PAGE_LABEL = Instrumentation.CONTEXT.getInstrumentationMessageString("instrum.err.page.label");
	  private readonly ErrorPageConfig errorpageConfig;
	  private StringBuilder sb = new StringBuilder();

	  public ErrorPageObject(ErrorPageConfig pageConfig, string context) : base(pageConfig.getName())
	  {
		name = pageConfig.getName();
		errorpageConfig = pageConfig;
		sb.Append(context);
		// Example: name "NotFound" and context "/a" give "NotFound", then SEPARATOR, then "/a";
		// the capacity is sized for a one-character separator.
		key = new StringBuilder(name.Length + 1 + context.Length).Append(name).Append(SEPARATOR).Append(context).ToString();
	  }

	  public override string getSummary()
	  {
		// Built on first call and reused; every part is set only in the constructor, so the cached
		// text does not go stale.
		if (summary == null)
		{
			summary = new StringBuilder(ERROR_PAGE_DISPLAYSTRING).Append(sb).Append(ERROR_PAGE_LABEL).Append(errorpageConfig.getName()).ToString();
		}
		return summary;
	  }

	  public virtual string getContext()
	  {
		 return sb.ToString();
	  }

	  public override ErrorType? getType()
	  {
		return ErrorType.ERROR_PAGE;
	  }

	  public override string ToString()
	  {
		// This local builder shadows the context field, which is why the context is read through
		// this.sb below.
		StringBuilder sb = new StringBuilder();
		sb.Append("ErrorPageObject");
		sb.Append("{key='").Append(key).Append("'");
		sb.Append(", name='").Append(name).Append("'");
		sb.Append(", summary='").Append(summary).Append("'");
		sb.Append(", context='").Append(this.sb.ToString()).Append("'");
		sb.Append("}");
		return sb.ToString();
	  }
	}
}
