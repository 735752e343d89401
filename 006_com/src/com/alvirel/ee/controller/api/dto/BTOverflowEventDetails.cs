using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto
{

	/// <summary>
	/// Holds a map of Transaction Name -> Event Type, and Count.
	/// </summary>
	internal class BTOverflowEventDetails : EventDetails
	{
	  public const string OVERFLOW_LIMIT_REACHED_BT_NAME = "Overflow Limit Reached";
	  private int overheadCaptureLimitReached;
	  private DroppedTransaction[] droppedTransactions;

      /// <summary>
      /// Not serialized, so after a round trip rawMap is null and toMap returns an empty map.
      /// </summary>
      [NonSerialized]
		private ADMap<string, DroppedTransaction> rawMap;

	  public BTOverflowEventDetails()
	  {
		droppedTransactions = new DroppedTransaction[0];
	  }
	   
	  public virtual ADMap<string, DroppedTransaction> getRawMap()
	  {
		return rawMap;
	  }

	  public virtual void setRawMap(ADMap<string, DroppedTransaction> value)
	  {
		rawMap = value;
	  }

	  public virtual DroppedTransaction[] getDroppedTransactions()
	  {
		return droppedTransactions;
	  }

	  public virtual void setDroppedTransactions(DroppedTransaction[] values)
	  {
		droppedTransactions = values;
	  }

	  public virtual void setOverheadCaptureLimitReached(int value)
	  {
		//Number of new business transactions that were not captured due to the limit.
		//This number can be used to decide how much to increase/decrease the limit.
		overheadCaptureLimitReached = value;
	  }

	  public virtual int getOverheadCaptureLimitReached()
	  {
		return overheadCaptureLimitReached;
	  }

      /// <summary>
      /// This constructor leaves droppedTransactions null rather than the empty array set by the
      /// default constructor.
      /// </summary>
      public BTOverflowEventDetails(ADMap<string, DroppedTransaction> map)
	  {
		rawMap = map;
	  }

	  public virtual ADMap<string, string> toMap()
	  {
		// Keys are the transactions' names rather than the rawMap keys. Two entries with the same
		// name collapse to the last one visited.
		ADMap<string, string> map = new ADHashMap<string, string>();
		if (rawMap != null)
		{
		  foreach (DroppedTransaction value in rawMap.values())
		  {
			map.put(value.getName(),value.valueToString());
		  }
		}
		return map;
	  }
	}

}
