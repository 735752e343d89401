/*
 * Computes stack-trace identities for grouping errors. getIdentifyingFrames collects frames along
 * the InnerException chain: the first frame of each wrapping exception, plus up to
 * maxFramesInRootCause frames of the innermost one. getHashCode combines those frames with the
 * exception type name. The calculateHashCode pair instead hashes a LightweightThrowable chain. It
 * starts from the outermost trace via GeneratedClassChecker and, for each cause, hashes only the
 * frames not shared with the tail of the trace that encloses it.
 */
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.reflect;
using AlviRel.Log;
using System.Collections.Generic;
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, string>;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;
	using StackTraceHelperShared = com.alvirel.ee.util.StackTraceHelperShared;
	using ThreadUtil = com.alvirel.ee.agent.util.thread.ThreadUtil;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	public class StackTraceHelper : StackTraceHelperShared
	{
		public enum Mode
		{
			OPTIMIZED_FRAMES_MODE,
            ALL_FRAMES_MODE
        }

		/// <summary>
		/// Equal to int.MaxValue, so in ALL_FRAMES_MODE every root-cause frame is taken.
		/// </summary>
		public const int ALL_FRAMES = 2147483647;
		public const int OPTIMUM_FRAMES = 5;
		private readonly GeneratedClassChecker generatedClassChecker;
		/// <summary>
		/// Only changed through setMaxFramesInRootCause, which never lets it drop below
		/// OPTIMUM_FRAMES.
		/// </summary>
		private int maxFramesInRootCause = OPTIMUM_FRAMES;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.StackTraceHelper");

		public StackTraceHelper(GeneratedClassChecker generatedClassChecker)
		{
			this.generatedClassChecker = generatedClassChecker;
		}

		public virtual StackTraceElement[] getIdentifyingFrames(Exception t)
		{
			List<StackTraceElement> identifyingFrameList = new List<StackTraceElement>();
			// Always uses optimized mode, so the root cause contributes at most
			// maxFramesInRootCause frames.
			getIdentifyingFramesOptimized(t, identifyingFrameList, Mode.OPTIMIZED_FRAMES_MODE);
			StackTraceElement[] identityingFrameArray = new StackTraceElement[identifyingFrameList.Count];
			CollectionHelper.collectionToArray(identifyingFrameList, identityingFrameArray);

			return identityingFrameArray;
		}

		public virtual int getHashCode(StackTraceElement[] identifyingFrames, Exception t)
		{
			int result = StackTraceHelperLanguageSpecific.getSteArrayHashCode(identifyingFrames);
			string exceptionClass = ReflectionUtilityCommon.getName(t.GetType());
			// Standard 31-multiplier combination, so the same frames under a different exception
			// type give a different result.
			result = 31 * result + exceptionClass.GetHashCode();
			return result;
		}

		/// <summary>
		/// Get identifying frames accounting for nested exceptions
		/// </summary>
		private void getIdentifyingFramesOptimized(Exception t, List<StackTraceElement> identifyingFrameList, Mode? mode )
		{
			if (t == null || identifyingFrameList == null)
			{
				return;
			}
			// A null mode is not OPTIMIZED_FRAMES_MODE and therefore selects all frames.
			int numFramesInRootCause = (Mode.OPTIMIZED_FRAMES_MODE == mode) ? maxFramesInRootCause : ALL_FRAMES;
			Exception nestedThrowable = t;
			while (nestedThrowable != null)
			{
				Exception nextCause = nestedThrowable.InnerException;
				if (nextCause == null)
				{
					StackTraceElement[] stackFrames = ThreadUtil.getStackTraceOptimized(nestedThrowable, numFramesInRootCause, logger);
					// The smaller of the requested count and the returned length, or 0 when no
					// frames came back.
					int maxFrames = stackFrames != null && numFramesInRootCause < stackFrames.Length ? (numFramesInRootCause) : (stackFrames != null ? stackFrames.Length : 0);
					if (stackFrames != null && stackFrames.Length != 0)
					{
						// Example: outer, middle and root exceptions with a 12-frame root and the
						// default limit of 5 give outer[0], middle[0] and root[0..4], which is
						// seven frames. Null frames are skipped, so fewer may be added.
						for (int i = 0; i < maxFrames; i++)
						{
							if (stackFrames[i] != null)
							{
								identifyingFrameList.Add(stackFrames[i]);
							}
						}
					}
				}
				else
				{
					// Wrapping exceptions contribute only their top frame.
					StackTraceElement[] stackFrames = ThreadUtil.getStackTraceOptimized(nestedThrowable, 1, logger);
					if (stackFrames != null && stackFrames.Length != 0 && stackFrames[0] != null)
					{
						identifyingFrameList.Add(stackFrames[0]);
					}
				}
				nestedThrowable = nextCause;
			}
		}

		public virtual int calculateHashCode(LightweightThrowable throwable, ADMap renamedClasses)
		{
			if (throwable == null)
			{
				// A null throwable hashes to 0, which differs from the 1 returned for empty traces
				// below.
				return 0;
			}
			LightweightThrowable currThrowable = throwable;
			StackTraceElement[] currTrace = currThrowable.getTrace();
			// The renamed-class map is passed in here for the outermost trace only; cause traces
			// are hashed by the overload below.
			int result = generatedClassChecker.getHashCode(currTrace, renamedClasses);
			while (currThrowable != null)
			{
				LightweightThrowable causeThrowable = currThrowable.getCause();
				StackTraceElement[] causeTrace = null;
				if (causeThrowable != null)
				{
					causeTrace = causeThrowable.getTrace();
					// Each cause is hashed against the trace of the throwable that directly wraps
					// it, which currTrace holds at this point.
					result = 31 * result + calculateHashCode(causeTrace, currTrace);
				}
				currThrowable = causeThrowable;
				currTrace = causeTrace;
			}
			return result;
		}

		/// <summary>
		/// Returns 1 when either trace is null or empty. Otherwise it walks both arrays from the
		/// end while frames match, counting two nulls at the same position as a match and stopping
		/// when only the current frame is null.
		/// </summary>
		public virtual int calculateHashCode(StackTraceElement[] cause, StackTraceElement[] current)
		{
			int result = 1;

			if ((cause != null) && (cause.Length != 0) && (current != null) && (current.Length != 0))
			{
				// Example: current [A,B,C,D] and cause [X,Y,C,D] match D and then C, stop at B
				// versus Y with n = 1, and hash only X and Y.
				int m = current.Length - 1, n = cause.Length - 1;
				while (m >= 0 && n >= 0)
				{
					/* if we entered here, that means both the arrays are not null and have length > 0 */
					if (current[m] != null)
					{
						if (current[m].Equals(cause[n]))
						{
							m--;
							n--;
						}
						else
						{
							break;
						}
					}
					else
					{
						if (cause[n] != null)
						{
							break;
						}
						else
						{
							m--;
							n--;
						}
					}
				}
				// The loop runs through index n, so every cause frame left after trimming is
				// hashed.
				for (int i = 0; i <= n; i++)
				{
					if (cause[i] != null)
					{
						// Null frames in the kept part are skipped rather than hashed.
						result = 31 * result + cause[i].GetHashCode();
					}
				}
			}
			return result;
		}

		public virtual void setMaxFramesInRootCause(int maxFramesInRootCause)
		{
			// Example: 3 is raised to 5, while 20 is kept as 20.
			if (maxFramesInRootCause < OPTIMUM_FRAMES)
			{
				maxFramesInRootCause = OPTIMUM_FRAMES;
			}
			this.maxFramesInRootCause = maxFramesInRootCause;
		}
	}
}
