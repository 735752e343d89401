/*
 * Holds the outcome of resolving an exit call: an array of call names, an optional CallType and a
 * full class name. The int constructor sizes the array once, and the oneStringSet to fourStringSet
 * methods fill its leading slots. reset clears the array in place, so the same instance and array
 * can be refilled.
 */
using System;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{

	/// <summary>
	/// Describes the resolution of an exit call to its final target.
	/// </summary>
	public class ResolvedCall : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
	  private const long serialVersionUID = 1L;

	  private string[] callNames;
	  private Nullable<CallType> callType;
	  private string fullClassName;

	  public ResolvedCall()
	  {
	  }

	  [Obsolete]

	  public ResolvedCall(string[] callNames, Nullable<CallType> callType)
	  {
		this.callNames = callNames;
		this.callType = callType;
	  }

	  /// <summary>
	  /// The size must cover the highest slot later written: fourStringSet on a size-3 array throws
	  /// IndexOutOfRangeException.
	  /// </summary>
	  public ResolvedCall(int callNamesSize)
	  {
		callNames = new string[callNamesSize];
	  }

	  /// <summary>
	  /// Writes only the leading slots; later slots keep what an earlier fill left unless reset
	  /// runs first.
	  /// </summary>
	  public virtual void oneStringSet(string callName1, Nullable<CallType> callType)
	  {
		this.callNames[0] = callName1;
		this.callType = callType;
	  }

	  public virtual void twoStringSet(string callName1, string callName2, Nullable<CallType> callType)
	  {
		this.callNames[0] = callName1;
		this.callNames[1] = callName2;
		this.callType = callType;
	  }

	  public virtual void threeStringSet(string callName1, string callName2, string callName3, Nullable<CallType> callType)
	  {
		this.callNames[0] = callName1;
		this.callNames[1] = callName2;
		this.callNames[2] = callName3;
		this.callType = callType;
	  }

	  public virtual void fourStringSet(string callName1, string callName2, string callName3, string callName4, Nullable<CallType> callType)
	  {
		this.callNames[0] = callName1;
		this.callNames[1] = callName2;
		this.callNames[2] = callName3;
		this.callNames[3] = callName4;
		this.callType = callType;
	  }


	  public virtual void setCallNames(string[] callNames)
	  {
		this.callNames = callNames;
	  }

	  public virtual void setCallType(Nullable<CallType> callType)
	  {
		this.callType = callType;
	  }

	  public virtual string[] getCallNames()
	  {
		return callNames;
	  }

	  public virtual Nullable<CallType> getCallType()
	  {
		return callType;
	  }

	  /// <summary>
	  /// Keeps the array length and nulls each entry; callNames must be non-null, so an instance
	  /// from the parameterless constructor needs setCallNames first.
	  /// </summary>
	  public virtual void reset()
	  {
		callType = null;
		for (int i = 0; i < callNames.Length; i++)
		{
		  callNames[i] = null;
		}
		fullClassName = null;
	  }

	  public virtual string getFullClassName()
	  {
		return fullClassName;
	  }

	  public virtual void setFullClassName(string fullClassName)
	  {
		this.fullClassName = fullClassName;
	  }

	}

}
