/*
 * Copies the contents of an incoming servlet request onto a snapshot: parameters, headers,
 * string-valued session entries and cookies. Each part is collected into a string map and written
 * as a snapshot property. logRequestPayload runs the four steps in a fixed order, and each step
 * catches its own exceptions and logs a warning, so one failing part does not stop the others.
 * Headers and cookies go through the snapshot's scrub-and-add methods, while parameters and
 * session values are added through mapToString.
 */
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{ 

	public class ServletPayloadLogger
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ws.http.ServletPayloadLogger"); 


		public static void logRequestPayload(ServletRequest servletRequest, Snapshot snapshot)
		{
			try
			{
				logParams(servletRequest, snapshot); 
				logHeaders(servletRequest, snapshot);
				logSessionObjects(servletRequest, snapshot);
				logCookies(servletRequest, snapshot);
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error logging request payload"); 
			}
		}

		private static void logParams(ServletRequest servletRequest, Snapshot snapshot)
		{ 
			try
			{
				ADMap<string, string> paramMap = new ADHashMap<string, string>();
				ADMap<string, string[]> paramsFromRequestContext = null;
				ICurrentRequestContext requestContext = TransactionMonitoringService.getTransactionMonitor().getCurrentRequestContext();
				if (requestContext != null)
					paramsFromRequestContext = requestContext.getParamsForStrutsRequest();
               
				// The request-context parameters are only a fallback. When servletRequest is
				// non-null, its parameters are used and the context map is ignored, even if it has
				// entries.
				if (servletRequest != null)
				{
					foreach (string name in servletRequest.getHttpParamNames())
					{
						string[] values = servletRequest.getParameterValues(name);
						if (logger.IsDebugEnabled)
							logger.Debug($"adding parameter name [{name}] value {StringOperations.convertToCommaSeparateString(values)}");
						// All values of a multi-valued parameter are joined into one
						// comma-separated string, so each name gives exactly one map entry.
						paramMap.put(name, StringOperations.convertToCommaSeparateString(values)); 
					} 
				}
				else if (paramsFromRequestContext != null && paramsFromRequestContext.Count > 0)
				{
					foreach (string name in paramsFromRequestContext.Keys)
					{
						string p = Convert.ToString(name); 
						paramMap.put(p, CollectionHelper.arrayToString(paramsFromRequestContext.get(p))); 
					}
				}
				// The property is written even when nothing was found, holding whatever
				// mapToString gives for an empty map.
				snapshot.addToProperty("HTTP Parameters", CollectionHelper.mapToString(paramMap)); 
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error logging request parameters"); 
			}
		}
         
		private static void logHeaders(ServletRequest servletRequest, Snapshot snapshot)
		{ 
			try
			{
				ADMap<string, string> headerMap = new ADHashMap<string, string>();
				foreach (string headName in servletRequest.getHeaderNames())
				{
					headerMap.put(headName, servletRequest.getHeader(headName));  
				}
				snapshot.scrubAndAddHeaderProperty(headerMap); 
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error logging request headers"); 
			}
		}

		private static void logSessionObjects(ServletRequest servletRequest, Snapshot snapshot)
		{   
			try
			{
				ADMap<string, string> sobjectMap = new ADHashMap<string, string>();
				// A null enumerator is treated as having no session keys, and the empty map is
				// still written below.
				IEnumerator<string> skeys = servletRequest.getAllSessionKeysAsEnum();
				if (skeys != null)
				{
					while (skeys.MoveNext()) {
						string key = skeys.Current;
						// Only entries for which getSessionObjectIfString returns non-null are
						// kept. All others are skipped without a log.
						string value = servletRequest.getSessionObjectIfString(key);
						if (value != null)
							sobjectMap.put(key, value);
					}                   
				}
				snapshot.addToProperty("Session String Objects", CollectionHelper.mapToString(sobjectMap)); 
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error logging session objects"); 
			}
		}

		private static void logCookies(ServletRequest servletRequest, Snapshot snapshot)
		{
			try
			{
				ADMap<string, string> headerMap = new ADHashMap<string, string>();
				foreach (RequestCookie cookie in servletRequest.getCookies())
				{
					headerMap.put(cookie.getName(), cookie.getValue()); 
				}
				snapshot.scrubAndAddCookieProperty(headerMap); 
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error logging session objects"); 
			}
		}
	}
}
