/*
 * Decides whether an exception counts as a configured error, either by its own type name or by its
 * type name followed by a given sequence of inner exception type names. setExceptionStrings turns
 * configuration strings into two lookups that matches then reads: a set of plain names, and a map
 * from a root name to arrays of inner-name chains. Each call adds to the name set, while the chain
 * map is rebuilt and replaced as a whole. Most steps write trace or debug output, guarded by the
 * logger's level checks.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	using ho=com.alvirel.ee.util.reflect.ho;
	using oo=com.alvirel.ee.util.stringop.oo;
	using vx=com.alvirel.ee.util.collections.vx;
	using ha=com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha;
	using yi=com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi;
	using dd=com.alvirel.util.org.apache.log4j.dd;
	using LogContext=com.alvirel.ee.agent.util.log4j.LogContext;
	using we=com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we;
	using CustomExitPointDefinition=com.alvirel.ee.controller.api.dto.CustomExitPointDefinition;
	using ErrorConfiguration=com.alvirel.ee.controller.api.dto.ErrorConfiguration;
	using CustomActivityNamingRule=com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule;
	using CallerStack=com.alvirel.ee.controller.api.dto.transactionmonitor.CallerStack;
	using HTTPInfo=com.alvirel.ee.agent.appagent.services.transactionmonitor.http.HTTPInfo;
	using InfoPointPerformanceCounterTypeHelper=com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.InfoPointPerformanceCounterTypeHelper;
	using IAgentInstallManager=com.alvirel.ee.agent.appagent.kernel.IAgentInstallManager;
	using AzureQueueEntryInstrumentor=AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor;
	using MachineSnapshotData=AlviRel.Shared.Communication.protobuf.MachineSnapshotData;
	using uf=AlviRel.Coordinator.CoordinatorService.uf;
	using br=AlviRel.Utils.Wrappers.br;
	public class ErrorMatcher
	{
		/// <summary>
		/// Names that match on their own, whatever the inner exceptions are; setExceptionStrings
		/// adds to this set and nothing here removes from it.
		/// </summary>
		private com.alvirel.ee.util.csspecific.collections.no<string> exceptionNames;
		/// <summary>
		/// Its n member holds the map from root name to the candidate chains of inner exception
		/// names that matches walks.
		/// </summary>
		private CallerStack.b exceptionChains;
		/// <summary>
		/// Uses the ho.cc name form for the outer exception and for each inner exception, so
		/// configured names must be written in that form.
		/// </summary>
		public virtual bool matches ( System.Exception t )
		{
			string exceptionName = ho . cc ( t . GetType ( ) ) as string;
			if ( exceptionNames . Contains ( exceptionName ) )
			{
				if ( logger . isTraceEnabled ( ) )
				{
					logger . trace ( string . Concat ( exceptionName, CustomExitPointDefinition . k ( 14L, 7, 543356325 ) ) );
				}
				return true;
			}
			// A name outside the plain set can only match through a chain, and every chain needs
			// at least one inner exception.
			if ( t . InnerException == null )
			{
				return false;
			}
			if ( ! ( ( AlviRel.Utils.Collections.ko<string, string[][]> ) exceptionChains . n ) . d ( exceptionName ) )
			{
				return false;
			}
			if ( logger . isTraceEnabled ( ) )
			{
				logger . trace ( string . Concat ( ErrorConfiguration . j ( 4, 847564743, typeof ( HTTPInfo ), 'I' ), exceptionName ) );
			}
			string[][] chains = exceptionChains . n . e ( exceptionName );
			// Each chain is tried on its own, starting again from the immediate inner exception;
			// the first chain matched in full returns true.
			foreach ( string[] chain in chains )
			{
				System.Exception inner = t . InnerException;
				// Stops when either the chain or the inner exceptions run out, and true comes only
				// from the chain's last element. For example, chain B, C against A→B→C matches at
				// index 1. Against A→B, inner becomes null and the chain fails. Against A→B→C→D it
				// matches, because deeper inner exceptions are not checked.
				for ( int index = 0; index < chain . Length && inner != null; index++ )
				{
					string innerName = ho . cc ( inner . GetType ( ) ) as string;
					if ( logger . isTraceEnabled ( ) )
					{
						logger . trace ( string . Concat ( CustomExitPointDefinition . k ( 4L, 1, 543356137 ), innerName ) );
					}
					if ( ! innerName . Equals ( chain [ index ] ) )
					{
						if ( logger . isTraceEnabled ( ) )
						{
							logger . trace ( string . Concat ( AzureQueueEntryInstrumentor . o ( 8, 1185801480, 7, typeof ( InfoPointPerformanceCounterTypeHelper.dt ) ), chain [ index ] ) );
						}
						break;
					}
					if ( logger . isTraceEnabled ( ) )
					{
						logger . trace ( string . Concat ( CustomActivityNamingRule . u ( 14L, 0, 1655672210, 1L ), chain [ index ] ) );
					}
					if ( index == chain . Length - 1 )
					{
						if ( logger . isTraceEnabled ( ) )
						{
							logger . trace ( ha . p ( 12L, 0, 1859159148 ) );
						}
						return true;
					}
					inner = inner . InnerException;
				}
			}
			return false;
		}
		public virtual void setExceptionStrings ( string[] configStringsArr )
		{
			// Groups the chains per root name in lists first, because one root can have several
			// chains; they are turned into arrays only at the end.
			com.alvirel.ee.util.csspecific.collections.ns<string, IList<string[]>> grouped = new com.alvirel.ee.util.csspecific.collections.nv<string, IList<string[]>> ( );
			foreach ( string configString in prepareConfigStrings ( configStringsArr ) )
			{
				// A string without the chain separator is taken whole as a plain name.
				if ( ! configString . Contains ( AzureQueueEntryInstrumentor . o ( 2, 1185808165, 11, typeof ( MachineSnapshotData ) ) ) )
				{
					exceptionNames . vv ( configString );
					continue;
				}
				if ( logger . isTraceEnabled ( ) )
				{
					logger . trace ( string . Concat ( CustomActivityNamingRule . u ( 0L, 0, 1655671810, 13L ), configString, uf . d ( 4, 1880734193, null ) ) );
				}
				string[] parts = splitExceptionChain ( configString );
				string rootName = parts [ 0 ];
				// A string that has the separator but leaves only one name after splitting and
				// filtering also counts as a plain name.
				if ( parts . Length == 1 )
				{
					exceptionNames . vv ( rootName );
					continue;
				}
				IList<string[]> chains = grouped . e ( rootName );
				if ( chains == null )
				{
					chains = new List<string[]> ( 2 );
					grouped . t ( rootName, chains );
				}
				// The stored chain leaves out the root and lists only the inner names, outermost
				// first. For example, root A with inner B then C stores B, C under A.
				string[] innerNames = new string [ parts . Length - 1 ];
				for ( int index = 1; index < parts . Length; index++ )
				{
					innerNames [ index - 1 ] = parts [ index ];
				}
				chains . Add ( innerNames );
			}
			if ( logger . isDebugEnabled ( ) )
			{
				logger . debug ( uf . d ( 5, 1880731456, null ) );
			}
			logExceptionChains ( grouped );
			com.alvirel.ee.util.csspecific.collections.ns<string, string[][]> chainMap = new com.alvirel.ee.util.csspecific.collections.nv<string, string[][]> ( );
			foreach ( string rootName in grouped . d )
			{
				chainMap . t ( rootName, vx . n<string[]> ( grouped . e ( rootName ), new string[0][] ) );
			}
			// Swaps in the whole new map, so chains from an earlier call are dropped, while plain
			// names from earlier calls stay.
			exceptionChains . n = chainMap;
		}
		private string[] splitExceptionChain ( string configString )
		{
			// Trims each token and skips tokens equal to the filtered value, so the result holds
			// only the kept names in their original order.
			string[] tokens = oo . i ( configString, AzureQueueEntryInstrumentor . o ( 6, 1185808161, 8, typeof ( IAgentInstallManager ) ) );
			List<string> names = new List<string> ( tokens . Length );
			foreach ( string token in tokens )
			{
				string name = token . Trim ( );
				if ( ! name . Equals ( yi . l ( null, 1289255313, 'i', 7 ) ) )
				{
					names . Add ( name );
				}
			}
			return vx . n<string> ( names, new string [ names . Count ] );
		}
		private void logExceptionChains ( com.alvirel.ee.util.csspecific.collections.ns<string, IList<string[]>> grouped )
		{
			// Returns before building any strings when debug output is off.
			if ( ! logger . isDebugEnabled ( ) )
			{
				return;
			}
			foreach ( string rootName in grouped . d )
			{
				// Builds one debug entry per root: the root name on its own line, then each
				// chain's names after a prefix, each name followed by a separator.
				StringBuilder builder = new StringBuilder ( rootName );
				builder . AppendLine ( );
				foreach ( string[] chain in grouped . e ( rootName ) )
				{
					builder . Append ( ha . p ( 10L, 0, 1859159232 ) );
					foreach ( string name in chain )
					{
						builder . Append ( name ) . Append ( ha . p ( 4L, 2, 1859158687 ) );
					}
				}
				logger . debug ( builder . ToString ( ) );
			}
		}
		private IList<string> prepareConfigStrings ( string[] configStrings )
		{
			foreach ( string configString in configStrings )
			{
				if ( logger . isTraceEnabled ( ) )
				{
					logger . trace ( configString );
				}
			}
			// Works on a copy, so the caller's array is left as it was passed.
			List<string> result = new List<string> ( configStrings . Length );
			foreach ( string configString in configStrings )
			{
				result . Add ( configString );
			}
			// The list is traced after vx.xf and again after ErrorMatcherHelper.q, so the trace
			// shows its contents at each stage before it is returned.
			vx . xf<string> ( result );
			if ( logger . isTraceEnabled ( ) )
			{
				logger . trace ( br . s ( 7, 0, 10, 1011680242 ) );
			}
			foreach ( string entry in result )
			{
				if ( logger . isTraceEnabled ( ) )
				{
					logger . trace ( entry );
				}
			}
			ErrorMatcherHelper . q ( result );
			if ( logger . isTraceEnabled ( ) )
			{
				logger . trace ( ha . p ( 6L, 3, 1859159244 ) );
			}
			foreach ( string entry in result )
			{
				if ( logger . isTraceEnabled ( ) )
				{
					logger . trace ( entry );
				}
			}
			if ( logger . isTraceEnabled ( ) )
			{
				logger . trace ( yi . l ( null, 1289255314, '²', 4 ) );
			}
			return result;
		}
		public ErrorMatcher ( )
		{
			// Both lookups start empty, and the chain map is set through exceptionChains.n, the
			// same member that setExceptionStrings later replaces.
			exceptionNames = new com.alvirel.ee.util.csspecific.collections.no<string> ( );
			exceptionChains . n = new com.alvirel.ee.util.csspecific.collections.nv<string, string[][]> ( );
		}
		/// <summary>
		/// One logger is shared by all instances; its category is the transaction service log
		/// context with a suffix appended.
		/// </summary>
		private static dd logger = dd . rr ( string . Concat ( LogContext . TRANSACTION_SERVICE, we . o ( 737628138, 4, 8 ) ) );
	}
}
