using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto
{

	/// <summary>
	/// Holds configuration information about BT stall.
	/// </summary>
	internal class BTStallConfiguration : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{

	  /// <summary>
	  /// A value of 0 disables the stall check.
	  /// </summary>
	  public const int DISABLE_STALL_CONFIG = 0;

	  private new const long serialVersionUID = 1L;

	  private bool absolute;
	  
	  /// <summary>
	  /// Applies when absolute is true. Otherwise the multiplier applies, per the field comment
	  /// below.
	  /// </summary>
	  private int absoluteTimeInSecs;

	  /// <summary>
	  /// Reported times a transaction has taken longer than {slaReportMillis*btSLAViolationMultiplier} OR it's been running for some constant N seconds.
	  /// </summary>
	  private int btSLAViolationMultiplier;


	  public virtual bool isAbsolute()
	  {
		return absolute;
	  }

	  public virtual void setAbsolute(bool absolute)
	  {
		this.absolute = absolute;
	  }

	  public virtual int getAbsoluteTimeInSecs()
	  {
		return absoluteTimeInSecs;
	  }

	  public virtual void setAbsoluteTimeInSecs(int absoluteTimeInSecs)
	  {
		this.absoluteTimeInSecs = absoluteTimeInSecs;
	  }

	  public virtual int getBtSLAViolationMultiplier()
	  {
		return btSLAViolationMultiplier;
	  }

	  public virtual void setBtSLAViolationMultiplier(int btSLAViolationMultiplier)
	  {
		this.btSLAViolationMultiplier = btSLAViolationMultiplier;
	  }

	}

}
