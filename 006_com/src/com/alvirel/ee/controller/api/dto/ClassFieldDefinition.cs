/*
 * Names a static field by its class name and field name, derives an integer rule-context ID from
 * the pair, and can copy itself.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.controller.api.dto
{

	public class ClassFieldDefinition: APersistentObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{

	  private const long serialVersionUID = 1L;

	  private string className;
	  
	  private string staticFieldName;
	  
	  public ClassFieldDefinition()
	  {
		  
	  }

	  public ClassFieldDefinition(string className, string staticFieldName)
	  {
		this.className = className;
		this.staticFieldName = staticFieldName;
	  }

	  public virtual string getClassName()
	  {
		return className;
	  }

	  public virtual void setClassName(string className)
	  {
		this.className = className;
	  }


	  public virtual string getStaticFieldName()
	  {
		return staticFieldName;
	  }

	  public virtual void setStaticFieldName(string staticFieldName)
	  {
		this.staticFieldName = staticFieldName;
	  }

	  /// <summary>
	  /// Combines hash codes in the 31-multiplier pattern, adding a fixed "STATIC_FIELD" tag. With
	  /// hashes 2, 3 and 5, the result is 31*2+3 = 65, then 31*65+5 = 2020. Throws
	  /// NullReferenceException when either name is null.
	  /// </summary>
	  public virtual int getRuleContextID()
	  {
		int id = className.GetHashCode();
		id = 31 * id + staticFieldName.GetHashCode();
		id = 31 * id + "STATIC_FIELD".GetHashCode();
		return id;
	  }

	  /// <summary>
	  /// Sets only the two names; nothing inherited from APersistentObject is carried over by this
	  /// method.
	  /// </summary>
	  public override APersistentObject copy()
	  {
		ClassFieldDefinition copy = new ClassFieldDefinition();
		copy.setClassName(this.className);
		copy.setStaticFieldName(this.staticFieldName);
		return copy;
	  }
	}

}
