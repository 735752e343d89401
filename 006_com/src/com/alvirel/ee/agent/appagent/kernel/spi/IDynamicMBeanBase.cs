using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// Both the enabled flag and the object name can be changed after creation.
	/// </summary>
	public interface IDynamicMBeanBase : DoNotObfuscate
	{
	  ObjectName getObjectName();
	  bool isEnabled();
	  void setEnabled(bool enabled);
	  void setObjectName(ObjectName on);
	}
}
