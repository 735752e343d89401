/*
 * Lists the host-level metric names as pipe-separated paths whose first segment names their group,
 * and records each one as KPI in a static map. getAllHostMetrics copies the map's keys into a new
 * list on each call, so the map itself is never handed out.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.perftool.contants.metrics {

	public class NetVizHostMetrics {

	    public const string CPU = "torlelin-netagent|CPU (%)";
	    public const string MEMORY_PERCENTAGE = "torlelin-netagent|Memory (%)";
	    public const string MEMORY_KB = "torlelin-netagent|Memory (KB)";
	    // INTERFACE METRICS
	    public const string INT_COLLISIONS = "Interface|# Collisions";
	    public const string INT_RECEIVE_DROPS = "Interface|# Receive Drops";
	    public const string INT_RECEIVE_ERROS = "Interface|# Receive Errors";
	    public const string INT_TOTAL_ERRORS = "Interface|# Total Errors";
	    public const string INT_TRANSMIT_DROPS = "Interface|# Transmit Drops";
	    public const string INT_TRANSMIT_ERROS = "Interface|# Transmit Errors";
	    //PCAP METRICS
	    public const string PCAP_PKTS_DROPPED = "PCAP|Interface|Packets dropped Per Sec";
	    public const string PCAP_PKTS_RECEIVED = "PCAP|Interface|Packets received Per Sec";
	    //SOCKET METRICS
	    public const string SOCKET_EMBRYONIC = "Socket|Embryonic";
	    public const string SOCKET_ESTABLISHED = "Socket|Established";
	    public const string SOCKET_TIMEWAIT = "Socket|TimeWait";
	    public const string SOCKET_WAIT = "Socket|Wait";
		
	    /// <summary>
	    /// Every entry is KPI, so the type values are never read here; the map serves only as the
	    /// set of known names. It is filled once, at type initialization.
	    /// </summary>
	    private static ADMap<string, MetricType> hostMetricTypes = createMetricMap();
	    
	    /// <summary>
	    /// Private, unlike the flow variant, so getAllHostMetrics is the only way to read these
	    /// names from outside.
	    /// </summary>
	    private static ADMap<string, MetricType> createMetricMap() {
       		ADHashMap<string, MetricType> map = new ADHashMap<string, MetricType>();
        	map.put(CPU, MetricType.KPI);
        	map.put(MEMORY_PERCENTAGE, MetricType.KPI);
        	map.put(MEMORY_KB, MetricType.KPI);
        		
        	map.put(INT_COLLISIONS, MetricType.KPI);
        	map.put(INT_RECEIVE_DROPS, MetricType.KPI);
        	map.put(INT_RECEIVE_ERROS, MetricType.KPI);
        	map.put(INT_TOTAL_ERRORS, MetricType.KPI);
        	map.put(INT_TRANSMIT_DROPS, MetricType.KPI);
        	map.put(INT_TRANSMIT_ERROS, MetricType.KPI);

        	map.put(PCAP_PKTS_DROPPED, MetricType.KPI);
        	map.put(PCAP_PKTS_RECEIVED, MetricType.KPI);

        	map.put(SOCKET_EMBRYONIC, MetricType.KPI);
        	map.put(SOCKET_ESTABLISHED, MetricType.KPI);
        	map.put(SOCKET_TIMEWAIT, MetricType.KPI);
        	map.put(SOCKET_WAIT, MetricType.KPI);
        	return map;
    	}

    	public static IList<string> getAllHostMetrics() {
        	// Returns a new List on each call, so callers may modify it freely. The order follows
        	// the map's key enumeration.
        	return new List<string>(hostMetricTypes.Keys);
		}
	}
}
