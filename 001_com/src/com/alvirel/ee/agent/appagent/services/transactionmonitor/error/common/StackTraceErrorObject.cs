/*
 * Turns a throwable error into an error object identified by its stack trace. The constructor asks
 * StackTraceHelper for a hash over the cause chain, passing in an empty renamedClasses map. It
 * keys the error by that hash and appends the hash to the wrapped unique key string. createDTO
 * then walks the same cause chain and builds transfer objects, substituting any class names found
 * in renamedClasses. The name, event summary and event detail lookups are fixed to return nothing
 * meaningful for this error type.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using System.Collections.Generic;
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class StackTraceErrorObject : AErrorObject
	{

		private readonly IThrowableErrorObject throwableErrorObject;
		private readonly StackTraceErrorKey errorKey;
		private readonly string uniqueKey;
		/// <summary>
		/// Starts empty and is filled only through calculateHashCode in the constructor;
		/// translateClassName reads it afterwards.
		/// </summary>
		private readonly ADMap<string, string> renamedClasses;
		private int hashCode;

		public StackTraceErrorObject(IThrowableErrorObject throwableErrorObject, StackTraceHelper stackTraceHelper) : base(throwableErrorObject.getThrowable())
		{
			this.throwableErrorObject = throwableErrorObject;
			renamedClasses = new ADHashMap<string, string>();
			hashCode = stackTraceHelper.calculateHashCode(throwableErrorObject.getThrowable(), renamedClasses);
			errorKey = new StackTraceErrorKey(hashCode);
			// Example: a wrapped key "System.IO.IOException" with hash 77 gives
			// "System.IO.IOException77".
			uniqueKey = throwableErrorObject.getUniqueKeyString() + Convert.ToString(hashCode);
		}
		
		public ADThrowable[] createDTO()
		{
			// One ADThrowable per link in the getCause chain, outermost throwable first.
			List<ADThrowable> adThrowableList = new List<ADThrowable>();
			LightweightThrowable t;
			for (t = throwableErrorObject.getThrowable(); t != null; t = t.getCause())
			{
				List<ADStackTraceElement> adStackTraceElementList = new List<ADStackTraceElement>();
				ADThrowable adThrowable = new ADThrowable();
				StackTraceElement[] steList = t.getTrace();

				adThrowable.setClassName(t.getFullyQualifiedName());
				for (int i = 0; i < steList.Length; ++i)
				{
					ADStackTraceElement adSTE = new ADStackTraceElement();
					StackTraceElement ste = steList[i];
					// Null frames are dropped, so the array can be shorter than the trace.
					if (ste != null)
					{
						var tranlatedClassName = translateClassName(ste.getClassName());
						// A renamed class gets its translated name and the file name is replaced
						// by a fixed placeholder; every other frame keeps its original class and
						// file.
						if (tranlatedClassName != null)
						{
							adSTE.setClassName(tranlatedClassName);
							adSTE.setFileName("[file omitted]");
						}
						else
						{
							adSTE.setClassName(ste.getClassName());
							adSTE.setFileName(ste.getFileName());
						}
						adSTE.setMethodName(ste.getMethodName());
						adSTE.setLineNumber(ste.getLineNumber());
						adStackTraceElementList.Add(adSTE);
					}
				}
				ADStackTraceElement[] steArr = new ADStackTraceElement[adStackTraceElementList.Count];
				CollectionHelper.collectionToArray(adStackTraceElementList, steArr);
				adThrowable.setAdStackTraceElements(steArr);
				adThrowableList.Add(adThrowable);
			}
			ADThrowable[] throwableArray = new ADThrowable[adThrowableList.Count];
			CollectionHelper.collectionToArray(adThrowableList, throwableArray);
			return throwableArray;
		}

		public virtual IThrowableErrorObject getThrowableErrorObject()
		{
			return throwableErrorObject;
		}

		public override ErrorType? getType()
		{
			return ErrorType.STACK_TRACE;
		}

		public override bool matchName(string name)
		{
			// Stack trace errors never match a name lookup.
			return false;
		}

		public override string getDisplayName()
		{
			return throwableErrorObject.getUniqueKeyString();
		}

		public override string getSummary()
		{
			return getDisplayName();
		}

		public override ErrorKey getErrorKey()
		{
			return errorKey;
		}

		public override string getUniqueKeyString()
		{
			return uniqueKey;
		}

		public override string getEventSummary()
		{
			// Always null for this type, and so are the detail key and event detail below.
			return null;
		}

		public override string getKeyForEventDetail()
		{
			return null;
		}

		public override string getEventDetail()
		{
			return null;
		}

		public virtual string translateClassName(string className)
		{
			return renamedClasses.get(className);
		}

		public virtual ADMap<string, string> getRenamedClasses()
		{
			return renamedClasses;
		}

	}
}
