/*
 * Represents one outgoing HTTP call that is timed as an exit call. Construction copies host, port,
 * URL and query out of the HTTPHost and matches a custom HTTP backend once, so the getters return
 * these stored values. The second constructor takes start times and a snapshot exit call. When the
 * call ends, the base timing is closed first and the elapsed time is then written to that
 * snapshot.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation
{
	public class HTTPCurrentExitCall : CurrentExitCall, ISocketInfoExitCall
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ws.http.HttpExitCall");

		private readonly string query;
		private readonly string host;
		private readonly string port;
		private readonly string url;
		private readonly HTTPHost httpHost;
		private readonly CustomHTTPBackend customHTTPBackend;
		/// <summary>
		/// Null when built through the first constructor; endExitCall then does only the base work.
		/// </summary>
		private readonly SnapshotExitCall originalSEC;

		public HTTPCurrentExitCall(AFastTransactionExitPointInterceptor exitInterceptor, HTTPHost lhttpHost) : base(exitInterceptor)
		{
			this.httpHost = lhttpHost;
			// Matched once per exit call from the host description; getCustomHTTPBackend returns
			// this stored result.
			customHTTPBackend = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CustomBackendMatcher.matchHTTPBackend(httpHost);
			host = httpHost.getHost();
			port = httpHost.getPort();
			url = httpHost.getUrl();
			query = httpHost.getQuery();
			originalSEC = null;
		}

		/// <summary>
		/// Used for an exit call whose start was recorded earlier; the given start times are passed
		/// to the base class.
		/// </summary>
		public HTTPCurrentExitCall(AFastTransactionExitPointInterceptor exitInterceptor, HTTPHost lhttpHost, long startTimeInMS, long startTimeInNS, SnapshotExitCall originalSEC) : base(exitInterceptor, startTimeInMS, startTimeInNS)
		{
			this.httpHost = lhttpHost;
			customHTTPBackend = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CustomBackendMatcher.matchHTTPBackend(httpHost);
			host = httpHost.getHost();
			port = httpHost.getPort();
			url = httpHost.getUrl();
			query = httpHost.getQuery();
			this.originalSEC = originalSEC;
		}

		public virtual HTTPHost getHttpHost()
		{
			return httpHost;
		}

		public virtual string getHost()
		{
			return host;
		}

		public virtual string getPort()
		{
			return port;
		}

		public virtual string getUrl()
		{
			return url;
		}

		public virtual CustomHTTPBackend getCustomHTTPBackend()
		{
			return customHTTPBackend;
		}

		public virtual string getQuery()
		{
			return query;
		}

		public override void endExitCall()
		{
			// The base end runs first, so getElapsedTime covers the finished call before it is
			// copied.
			base.endExitCall();
			if (originalSEC != null)
			{
				originalSEC.setTimeTakenInMillis(getElapsedTime());
			}
		}
	}
}
