/*
 * Names the load-balancer metrics in three groups (virtual server, TCP profile and HTTP profile)
 * and tags each name with its group in a static map of the nested LB_MetricType enum. Three public
 * getters each call the private filter with one group; filter scans every key and keeps the names
 * whose stored group matches. The *_METRIC_PATH constants are format templates with two
 * placeholders, {0} and {1}. Nothing in this class fills those placeholders, and the getters
 * return only the bare metric names.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.perftool.contants.metrics {
	public class NetVizNetworkElementMetrics {

  		// F5 Metric Path
	    public const string LB_VIRTUAL_SERVER_METRIC_PATH = "Custom Metrics|F5 Monitor|virtual|{0}|{1}";
	    /// <summary>
	    /// Takes the same two format arguments as the virtual-server template. The fixed segment
	    /// between them selects the tcp or the http member branch.
	    /// </summary>
	    public const string LB_TCP_PROFILE_METRIC_PATH = "Custom Metrics|F5 Monitor|virtual|{0}|Members|tcp|{1}";
	    public const string LB_HTTP_PROFILE_METRIC_PATH = "Custom Metrics|F5 Monitor|virtual|{0}|Members|http|{1}";

		// F5 Virtual Server Metrics
	    public const string CURRENT_CONNECTIONS = "Current Connections";
	    public const string MEAN_CONNECTION_DURATION = "Mean Connection Duration (ms)";
	    public const string INCOMING_MB_PM = "Incoming MB Per Minute";
	    public const string OUTGOING_MB_PM = "Outgoing MB Per Minute";

	    // F5 TCP Metrics
	    public const string TCP_ABANDONS = "Abandons";
	    public const string TCP_ACCEPT = "Accept";
	    public const string TCP_ACCEPT_FAILS = "Accept Fails";
	    public const string TCP_CONNECT = "Connect";
	    public const string TCP_CONNECT_FAILS = "Connect Fails";
	    public const string TCP_EXPIRE = "Expire";
	    public const string TCP_RX_RST = "Rx Rst";
	    public const string TCP_RX_BAD_SEGMENT = "Rx Bad Segment";
	    public const string TCP_RX_OO_SEGMENT = "Rx OO Segment";
	    public const string TCP_TX_REXMIT = "TX Rexmit";
	    
	    // F5 HTTP Metrics
	    public const string HTTP_TOTAL_REQUESTS = "Total Request";
	    public const string HTTP_TOTAL_GET_REQUESTS = "Total Get Requests";
	    public const string HTTP_RESPONSE_2XX = "Response 2xx";
	    public const string HTTP_RESPONSE_3XX = "Response 3xx";
	    public const string HTTP_RESPONSE_4XX = "Response 4xx";
	    public const string HTTP_RESPONSE_5XX = "Response 5xx";

	    /// <summary>
	    /// Built once at type initialization. Each name maps to exactly one group, so the three
	    /// getters return disjoint lists.
	    /// </summary>
	    private static readonly ADMap<string, LB_MetricType> elementLBMetricTypes = createMetricMap();
	    
	    private static ADMap<string, LB_MetricType> createMetricMap() {
       		ADHashMap<string,LB_MetricType> map = new ADHashMap<string,LB_MetricType>();
        	map.put(CURRENT_CONNECTIONS, LB_MetricType.METRIC_VIRTUAL_SERVER);
        	map.put(MEAN_CONNECTION_DURATION, LB_MetricType.METRIC_VIRTUAL_SERVER);
        	map.put(INCOMING_MB_PM, LB_MetricType.METRIC_VIRTUAL_SERVER);
        	map.put(OUTGOING_MB_PM, LB_MetricType.METRIC_VIRTUAL_SERVER);
        	map.put(TCP_ABANDONS, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_ACCEPT, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_ACCEPT_FAILS, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_CONNECT, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_CONNECT_FAILS, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_EXPIRE, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_RX_RST, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_RX_BAD_SEGMENT, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_RX_OO_SEGMENT, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(TCP_TX_REXMIT, LB_MetricType.METRIC_TCP_PROFILE);
        	map.put(HTTP_TOTAL_REQUESTS, LB_MetricType.METRIC_HTTP_PROFILE);
        	map.put(HTTP_TOTAL_GET_REQUESTS, LB_MetricType.METRIC_HTTP_PROFILE);
        	map.put(HTTP_RESPONSE_2XX, LB_MetricType.METRIC_HTTP_PROFILE);
        	map.put(HTTP_RESPONSE_3XX, LB_MetricType.METRIC_HTTP_PROFILE);
        	map.put(HTTP_RESPONSE_4XX, LB_MetricType.METRIC_HTTP_PROFILE);
        	map.put(HTTP_RESPONSE_5XX, LB_MetricType.METRIC_HTTP_PROFILE);
        	return map;
    	}
    	
    	/// <summary>
    	/// Scans all keys on every call. The parameter is a nullable enum, and == on it is the
    	/// lifted comparison. Every stored value is non-null, so passing null would return an empty
    	/// list; each public getter passes a concrete group. For example, METRIC_VIRTUAL_SERVER
    	/// yields the four names put first, CURRENT_CONNECTIONS through OUTGOING_MB_PM.
    	/// </summary>
    	private static IList<string> filter(LB_MetricType? metricType) {
        	List<string> metricPaths = new List<string>();
        	foreach (String metricPath in elementLBMetricTypes.Keys) {
             	if (elementLBMetricTypes.get(metricPath) == metricType) {
                	metricPaths.Add(metricPath);
             	}
        	}
        	// Returns a new list on each call, empty rather than null when nothing matches.
        	return metricPaths;
    	}
    	
    	public static IList<string> getLBVirtualServerMetrics() {
        	return filter(LB_MetricType.METRIC_VIRTUAL_SERVER);
    	}
    	public static IList<string> getLBTCPProfileMetrics() {
        	// Yields the ten TCP names registered from TCP_ABANDONS to TCP_TX_REXMIT.
        	return filter(LB_MetricType.METRIC_TCP_PROFILE);
    	}
    	
    	public static IList<string> getLBHTTPProfileMetrics() {
        	// Yields the six HTTP names, HTTP_TOTAL_REQUESTS through HTTP_RESPONSE_5XX.
        	return filter(LB_MetricType.METRIC_HTTP_PROFILE);
    	}
    	
    	/// <summary>
    	/// Internal, so code outside this assembly cannot name these groups and reaches them only
    	/// through the three getters.
    	/// </summary>
    	internal enum LB_MetricType { METRIC_VIRTUAL_SERVER, METRIC_TCP_PROFILE, METRIC_HTTP_PROFILE }
	}
}
