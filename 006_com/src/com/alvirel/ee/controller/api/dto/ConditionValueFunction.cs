/*
 * Wraps an optional condition-value function type that can be cloned and printed.
 */
using System;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.controller.api.dto
{

	internal class ConditionValueFunction : System.ICloneable
	{

	  private FunctionType? type;

	  public ConditionValueFunction()
	  {
	  }
	  
	  
	  public ConditionValueFunction(FunctionType? type)
	  {
		this.type = type;
	  }

	  public virtual FunctionType? getType()
	  {
		return type;
	  }
	  
	  /// <summary>
	  /// MemberwiseClone makes a shallow copy; since type is a nullable value, the clone holds its
	  /// own copy of it.
	  /// </summary>
	  public virtual Object Clone()
	  {
		  return MemberwiseClone( );
	  }

	  public virtual void setType(FunctionType? type)
	  {
		this.type = type;
	  }

	  public override string ToString()
	  {
		return "Function ( " + base.ToString() + "    type = " + type + "     )";
	  }
	}

}
