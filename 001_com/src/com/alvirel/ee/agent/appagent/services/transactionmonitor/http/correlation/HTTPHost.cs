namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation
{
	using System;
	using System.Text;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using NetworkUtil = com.alvirel.ee.agent.util.net.NetworkUtil;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using TransactionSnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.TransactionSnapshotService;

	public class HTTPHost
	{
		  public const string HTTP_PROTOCOL = "http://";
		  public const string HTTPS_PROTOCOL = "https://";
		  public const string UNRESOLVED_SERVER = "unresolved_server";
		  public const string UNKNOWN_PROTOCOL = "unknown_protocol";

		  private static readonly ILogger logger = new LazyLogger("com.alvirel.HTTPHost");
		  private string host;
		  private string port;
		  /// <summary>
		  /// Kept as the caller's object and turned into text with ToString only when read, so a
		  /// null stays null in getUrl and becomes an empty string in the display URL.
		  /// </summary>
		  private object url;
		  /// <summary>
		  /// Null until getDisplayURL first runs initDisplayUrl; every branch there assigns a
		  /// non-null string, so it is built once and later changes to the query capture setting do
		  /// not alter it.
		  /// </summary>
		  private string displayURL;
		  private string hostPort;
		  private string query;

		  public HTTPHost(string protocol, string httpHost, int httpPort, object urlObj, string query)
		  {
			  initialize(protocol, httpHost, httpPort, urlObj, query);
		  }

		  private void initialize(string protocol, string httpHost, int httpPort, object? urlObj, string? query)
		  {
			  if (logger.IsDebugEnabled)
			  {
				  logger.Debug($"Initializing HTTPHost, input values: protocol: {protocol}, host : {httpHost}, port : {httpPort}, url : {urlObj}, query : {query}");
			  }

			  if (StringOperations.isEmpty(protocol))
			  {
				  protocol = UNKNOWN_PROTOCOL;
			  }

			  if (StringOperations.isEmpty(query))
			  {
				  query = "";
			  }

			  if (StringOperations.isEmpty(httpHost))
			  {
				  host = UNRESOLVED_SERVER;
			  }
			  else if (NetworkUtil.isLocalhost(httpHost))
			  {
				  // A local host name is replaced by the unique host from config; an empty or
				  // missing result falls back to UNRESOLVED_SERVER.
				  string resolvedHost = getUniqueHost();
				  if (StringOperations.isEmpty(resolvedHost))
				  {
					  host = UNRESOLVED_SERVER;
				  }
				  else
				  {
					  host = resolvedHost;
				  }
			  }
			  else
			  {
				  host = httpHost;
			  }


			  port = Convert.ToString(httpPort);
			  StringBuilder myHostPort = new StringBuilder(protocol.Length + 3 + host.Length + 1 + port.Length); // 3: for '://'
			  myHostPort.Append(protocol).Append("://").Append(host).Append(':').Append(port);
			  hostPort = myHostPort.ToString();
			  url = urlObj;
			  this.query = query;
		  }


		  public virtual string getHost()
		  {
			  return host;

		  }

		  public virtual string getPort()
		  {
			  return port;
		  }

		  public virtual string getQuery()
		  {
			  return query;
		  }


		  public virtual string? getUrl()
		  {
			  return url == null ? null : url.ToString();
		  }


		  public virtual string getDisplayURL()
		  {

			  if (displayURL == null)
			  {
				  initDisplayUrl();
			  }

			  return displayURL;
		  }

		  /// <summary>
		  /// Called from the constructor through initialize, so an override runs before a
		  /// subclass's own constructor body has run.
		  /// </summary>
		  protected internal virtual string? getUniqueHost()
		  {
			  return TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getUniqueHostInformation();
		  }

		  internal virtual void initDisplayUrl()
		  {
			  var urlStr = url != null ? url.ToString() : "";

			  // An absolute URL already carries its query, so it is used as is; the query is cut
			  // off when query capture is off.
			  if (urlStr.StartsWith(HTTP_PROTOCOL) || urlStr.StartsWith(HTTPS_PROTOCOL))
			  {
				  int queryStart = urlStr.IndexOf('?');
				  if (queryStart == -1 || TransactionSnapshotService.isCaptureQueryParam())
				  {
					  displayURL = urlStr;
				  }
				  else
				  {
					  displayURL = urlStr.Substring(0, queryStart);
				  }
			  }
			  else if (StringOperations.isEmpty(query) || !TransactionSnapshotService.isCaptureQueryParam())
			  {
				  var buffer = new StringBuilder(hostPort.Length + urlStr.Length);
				  displayURL = buffer.Append(hostPort).Append(urlStr).ToString();
			  }
			  else
			  {
				  var buffer = new StringBuilder(hostPort.Length + 1 + query.Length);
				  displayURL = buffer.Append(hostPort).Append(urlStr).Append('?').Append(query).ToString();
			  }

			  if (logger.IsDebugEnabled)
			  {
				  logger.Debug($"HTTP display url set to [{displayURL}]");
			  }
		  }


		  public virtual string getHostPort()
		  {
			  return hostPort;
		  }

		  public override string ToString()
		  {
			  return "HTTPHost{" + "host='" + host + '\'' + ", port='" + port + '\'' + ", url='" + url + '\'' + ", query='" + query + '\'' + '}';
		  }

	}
}
