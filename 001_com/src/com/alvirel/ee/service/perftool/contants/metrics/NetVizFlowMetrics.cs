/*
 * Defines the fixed set of network flow metric names and classifies every one of them as KPI or
 * ADVANCED_DIAGNOSTIC in a static map that is built once, when the type is first initialized. The
 * two getters read only that cached map. getAllFlowsMetrics copies all of its keys, and
 * getKpiFlowsMetrics keeps only the keys whose type is KPI. Both return a new list on each call,
 * so callers may change the result without touching the map. The order of the names follows the
 * map's key enumeration.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.perftool.contants.metrics {

	public class NetVizFlowMetrics {

	    //KPI FLOW METRICS
	    public const string LATENCY = "Latency - RTT (usec)";
	    /// <summary>
	    /// Each constant's text is itself the map key and the value the getters hand out, so
	    /// editing a string changes what callers receive. Each string must also stay distinct from
	    /// every other one, because a string-keyed map holds only one entry per key.
	    /// </summary>
	    public const string LOSS = "Loss (per mille)";
	    public const string THROUGHPUT = "Throughput (Bps)";
	    public const string PIE = "# PIE Events";
	    public const string ERRORS ="# Errors";
	    public const string INITIAL_RTT = "Initial RTT (usec)";
	    public const string LIFETIME = "Lifetime (usec)";
	    public const string TCP_HANDSHAKE = "TCP Handshake (usec)";
	    public const string DATA_RETRANSMITS = "# Data Retransmits";
	    public const string SACK_RETRANSMITS = "# SACK Retransmits";
	    public const string RETRANMISSION_TIMEOUTS = "# Retransmission Timeouts";
	    public const string CLIENT_ZERO = "# Client Zero Window";
	    public const string SERVER_ZERO = "# Server Zero Window";
	    public const string CLIENT_LIMITED = "# Client Limited";
	    public const string SERVER_LIMITED = "# Server Limited";
	    public const string CONNECTION_ERRORS = "# Connection Errors";
	    public const string SYNC_RESETS = "# Syn Resets";
	    public const string SYNC_BLACKHOLE = "# Syn Blackholes";
	    public const string FIN_ERRORS = "# Fin Errors";
	    public const string PKTS_PER_SEC = "Pkts Per Sec";
	    public const string ESTABLISHED_FLOWS = "# Established Flows";
	    public const string NEW_FLOWS = "# New Flows";
	    public const string TCP_RESETS = "# Flows - TCP Resets";
	    public const string TCP_RESETS_ESTABLISHED = "# TCP Resets - Established";
	    public const string TCP_RESETS_FIN = "# TCP Resets - Fin";

	    //ADVANCED METRICS
	    public const string HANDSHAKE_1SD = "# Flows - Handshake (1SD)";
	    public const string HANDSHAKE_2SD = "# Flows - Handshake (2SD)";
	    public const string HANDSHAKE_3SD = "# Flows - Handshake (3SD)";
	    public const string RTT_1SD = "# Flows - RTT (1SD)";
	    public const string RTT_2SD = "# Flows - RTT (2SD)";
	    public const string RTT_3SD = "# Flows - RTT (3SD)";
	    public const string LIFETIME_1SD = "# Flows - Lifetime (1SD)";
	    public const string LIFETIME_2SD = "# Flows - Lifetime (2SD)";
	    public const string LIFETIME_3SD = "# Flows - Lifetime (3SD)";
	    public const string DATA_RXMT = "# Flows - TCP Data Rxmt";
	    public const string FLOWS_WO_TCP_SACK = "# Flows - w/o TCP SACK";
	    public const string FLOWS_WO_TCP_TIMESTAMP = "# Flows - w/o TCP Timestamp";
	    public const string FLOWS_1KB = "# Flows (<1KB)";
	    public const string FLOWS_1_10KB = "# Flows (1KB - 10KB)";
	    public const string FLOWS_10_100KB = "Flows (10KB - 100KB)";
	    public const string FLOWS_100_1MB = "# Flows (100KB - 1MB)";
	    public const string FLOWS_1MB_10MB = "# Flows (1MB - 10MB)";
	    public const string FLOWS_GREATER_THAN_10MB = "# Flows (>10MB)";
	    public const string AVG_TTL_HOPS = "Avg # TTL Hops";
	    public const string TTL_1_2_HOPS = "# TTL Change (1 - 2 hops)";
	    public const string TTL_3_4_HOPS = "# TTL Change (3 - 4 hops)";
	    public const string TTL_GREATER_THAN_5_HOPS = "# TTL Change (>= 5 hops)";
	    public const string IP_FRAGMENT = "# IP Fragment Count";
	    public const string RX_THROUGHPUT = "Rx Throughput (Bps)";
	    public const string TX_THROUGHPUT = "Tx Throughput (Bps)";
	    public const string RX_PKTS_PER_SEC = "Rx Pkts Per Sec";
	    public const string TX_PKTS_PER_SEC = "Tx Pkts Per Sec";
	    public const string LOSS_PKTS = "# Loss Pkts";
	    public const string RX_LOSS_PKTS = "# Rx Loss Pkts";
	    public const string TX_LOSS_PKTS = "# Tx Loss Pkts";
		
	    /// <summary>
	    /// Built once during static initialization. The const strings it reads are compile-time
	    /// values, so they are already set when createMetricMap runs, whatever the field order. The
	    /// reference is readonly, and no code here writes to the map after it is built.
	    /// </summary>
	    private static readonly ADMap<string, MetricType> flowMetricTypes = createMetricMap();
	    
	    /// <summary>
	    /// Each call builds and returns a new map, separate from flowMetricTypes, so changes a
	    /// caller makes to the result never reach the getters. Adding a metric takes both a
	    /// constant and a put here; a constant without a put is never returned by either getter.
	    /// </summary>
	    public static ADMap<string, MetricType> createMetricMap() {
       		ADHashMap<string, MetricType> map = new ADHashMap<string, MetricType>();
        	map.put(LATENCY, MetricType.KPI);
        	map.put(LOSS, MetricType.KPI);
        	map.put(THROUGHPUT, MetricType.KPI);
        	map.put(PIE, MetricType.KPI);
        	map.put(ERRORS, MetricType.KPI);
        	map.put(INITIAL_RTT, MetricType.KPI);
        	map.put(LIFETIME, MetricType.KPI);
        	map.put(TCP_HANDSHAKE, MetricType.KPI);
        	map.put(DATA_RETRANSMITS, MetricType.KPI);
        	map.put(SACK_RETRANSMITS, MetricType.KPI);
        	map.put(RETRANMISSION_TIMEOUTS, MetricType.KPI);
        	map.put(CLIENT_ZERO, MetricType.KPI);
        	map.put(SERVER_ZERO, MetricType.KPI);
        	map.put(CLIENT_LIMITED, MetricType.KPI);
        	map.put(SERVER_LIMITED, MetricType.KPI);
        	map.put(CONNECTION_ERRORS, MetricType.KPI);
        	map.put(SYNC_RESETS, MetricType.KPI);
        	map.put(SYNC_BLACKHOLE, MetricType.KPI);
        	map.put(FIN_ERRORS, MetricType.KPI);
        	map.put(PKTS_PER_SEC, MetricType.KPI);
        	map.put(ESTABLISHED_FLOWS, MetricType.KPI);
        	map.put(NEW_FLOWS, MetricType.KPI);
        	map.put(TCP_RESETS, MetricType.KPI);
        	map.put(TCP_RESETS_ESTABLISHED, MetricType.KPI);
        	map.put(TCP_RESETS_FIN, MetricType.KPI);

        	// Every entry from here on is ADVANCED_DIAGNOSTIC. For example, RTT_2SD maps here, so
        	// getKpiFlowsMetrics skips it while getAllFlowsMetrics includes it.
        	map.put(HANDSHAKE_1SD, MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(HANDSHAKE_2SD , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(HANDSHAKE_3SD , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(RTT_1SD , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(RTT_2SD , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(RTT_3SD  , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(LIFETIME_1SD , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(LIFETIME_2SD, MetricType.ADVANCED_DIAGNOSTIC );
        	map.put(LIFETIME_3SD , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(DATA_RXMT , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_WO_TCP_SACK , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_WO_TCP_TIMESTAMP, MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_1KB , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_1_10KB , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_10_100KB , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_100_1MB , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_1MB_10MB , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(FLOWS_GREATER_THAN_10MB, MetricType.ADVANCED_DIAGNOSTIC );
        	map.put(AVG_TTL_HOPS , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(TTL_1_2_HOPS , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(TTL_3_4_HOPS , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(TTL_GREATER_THAN_5_HOPS , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(IP_FRAGMENT , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(RX_THROUGHPUT , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(TX_THROUGHPUT , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(RX_PKTS_PER_SEC , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(TX_PKTS_PER_SEC , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(LOSS_PKTS , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(RX_LOSS_PKTS , MetricType.ADVANCED_DIAGNOSTIC);
        	map.put(TX_LOSS_PKTS , MetricType.ADVANCED_DIAGNOSTIC);
        	
			return map;
    	}
    	
    	public static IList<string> getAllFlowsMetrics() {
        	// Copies the key collection into a new List, so the result is a snapshot holding both
        	// the KPI and the advanced names.
        	return new List<string>(flowMetricTypes.Keys);
    	}

	    public static IList<string> getKpiFlowsMetrics() {
        	List<string> metricPaths = new List<string>();
        	
        	// Looks each key back up to read its type. Every value put in createMetricMap is a
        	// non-null enum, so Equals is never called on null here.
        	foreach (string metricPath in flowMetricTypes.Keys) {
             	if (flowMetricTypes.get(metricPath).Equals(MetricType.KPI)) {
                	metricPaths.Add(metricPath);
             	}
        	}
        	// Returns an empty list, not null, if no entry is KPI.
        	return metricPaths;
    	}
	}
}
