using System.Collections.Generic;

using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// this class is used to cache
    /// ResolvedCall
    /// </summary>
    internal class ResolvedCallCache
  {
    /// <summary>
    /// Upper bound per pool; release drops a record once its pool already holds this many, leaving
    /// it to garbage collection.
    /// </summary>
    private const int MAX_ELEMS = 50000;
    /// <summary>
    /// One pool per call-name count, so an acquired record already has an array of the right length
    /// and only needs its values set.
    /// </summary>
    private static readonly List<ResolvedCall> resolvedCallOneStringCache = new List<ResolvedCall>();
    private static readonly List<ResolvedCall> resolvedCallTwoStringCache = new List<ResolvedCall>();
    private static readonly List<ResolvedCall> resolvedCallThreeStringCache = new List<ResolvedCall>();
    private static readonly List<ResolvedCall> resolvedCallFourStringCache = new List<ResolvedCall>();

    /// <summary>
    /// clear all caches
    /// </summary>
    public static void clear()
    {
        // Each pool is locked and cleared on its own, so the four clears are not one atomic step
        // and another thread may refill an emptied pool meanwhile.
        lock (resolvedCallOneStringCache)
        {
            resolvedCallOneStringCache.Clear();
        }
        lock (resolvedCallTwoStringCache)
        {
            resolvedCallTwoStringCache.Clear();
        }
        lock (resolvedCallThreeStringCache)
        {
            resolvedCallThreeStringCache.Clear();
        }
        lock (resolvedCallFourStringCache)
        {
            resolvedCallFourStringCache.Clear();
        }
    }

    /// <summary>
    /// acquire a ResolvedCall with one element
    /// </summary>
    /// <param name="s1"> the callName </param>
    /// <returns> a ResolvedCall with callType set to the specified value </returns>
    public static ResolvedCall acquireOneString(string s1, CallType? callType)
    {
      ResolvedCall resolvedCall;
      lock (resolvedCallOneStringCache)
      {
        List<ResolvedCall> list = resolvedCallOneStringCache;
        int count = list.Count;
        // Takes from the end of the list so the removal shifts no elements; an empty pool falls
        // back to a new record sized for one name.
        resolvedCall = count == 0 ? new ResolvedCall(1) : CollectionHelper.removeAt(list, count - 1);
      }
      // Setting values happens outside the lock, since the record has already left the shared pool
      // and no other caller can reach it.
      resolvedCall.oneStringSet(s1, callType);
      return resolvedCall;
    }

    /// <summary>
    /// acquire a ResolvedCall with two elements
    /// </summary>
    /// <param name="s1"> the first callName </param>
    /// <param name="s2"> the second callName </param>
    /// <returns> a ResolvedCall with callType set to the specified value </returns>
    public static ResolvedCall acquireTwoString(string s1, string s2, CallType? callType)
    {
      ResolvedCall resolvedCall;
      lock (resolvedCallTwoStringCache)
      {
        List<ResolvedCall> list = resolvedCallTwoStringCache;
        int count = list.Count;
        // Same pattern as the one-name pool, sized for two names.
        resolvedCall = count == 0 ? new ResolvedCall(2) : CollectionHelper.removeAt(list, count - 1);
      }
      resolvedCall.twoStringSet(s1, s2, callType);
      return resolvedCall;
    }

    /// <summary>
    /// acquire a ResolvedCall with three elements
    /// </summary>
    /// <param name="s1"> the first callName </param>
    /// <param name="s2"> the second callName </param>
    /// <param name="s3"> the third callName </param>
    /// <returns> a ResolvedCall with callType set to the specified value </returns>
    public static ResolvedCall acquireThreeString(string s1, string s2, string s3, CallType? callType)
    {
      ResolvedCall resolvedCall;
      lock (resolvedCallThreeStringCache)
      {
        List<ResolvedCall> list = resolvedCallThreeStringCache;
        int count = list.Count;
        resolvedCall = count == 0 ? new ResolvedCall(3) : CollectionHelper.removeAt(list, count - 1);
      }
      resolvedCall.threeStringSet(s1, s2, s3, callType);
      return resolvedCall;
    }

    /// <summary>
    /// acquire a ResolvedCall with four elements
    /// </summary>
    /// <param name="s1"> the first callName </param>
    /// <param name="s2"> the second callName </param>
    /// <param name="s3"> the third callName </param>
    /// <param name="s4"> the fourth callName </param>
    /// <returns> a ResolvedCall with callType set to the specified value </returns>
    public static ResolvedCall acquireFourString(string s1, string s2, string s3, string s4, CallType? callType)
    {
      ResolvedCall resolvedCall;
      lock (resolvedCallFourStringCache)
      {
        List<ResolvedCall> list = resolvedCallFourStringCache;
        int count = list.Count;
        resolvedCall = count == 0 ? new ResolvedCall(4) : CollectionHelper.removeAt(list, count - 1);
      }
      resolvedCall.fourStringSet(s1, s2, s3, s4, callType);
      return resolvedCall;
    }

    /// <summary>
    /// release a call for future use
    /// </summary>
    /// <param name="resolvedCall"> the ResolvedCall to release </param>
    public static void release(ResolvedCall resolvedCall)
    {
      List<ResolvedCall> list;
      // The pool is chosen from the length of the call-name array, so a record goes back to the
      // pool for its own size whichever acquire method produced it.
      switch (resolvedCall.getCallNames().Length)
      {
        case 1:
          list = resolvedCallOneStringCache;
          break;
        case 2:
          list = resolvedCallTwoStringCache;
          break;
        case 3:
          list = resolvedCallThreeStringCache;
          break;
        case 4:
          list = resolvedCallFourStringCache;
          break;
        default:
          // Records with a length other than one to four are never pooled and are simply dropped.
          return;
      }
      lock (list)
      {
        // Checking the bound inside the lock keeps concurrent releases from pushing the pool past
        // MAX_ELEMS.
        if (list.Count >= MAX_ELEMS)
        {
          return;
        }
        // Reset happens before the record is added, so no acquirer can take a record that still
        // holds the previous caller's values.
        resolvedCall.reset();
        list.Add(resolvedCall);
      }
    }
  }
}
