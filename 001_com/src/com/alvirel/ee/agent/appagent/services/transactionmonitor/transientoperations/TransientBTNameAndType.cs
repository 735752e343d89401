/*
 * Holds a mutable pair: a transient business transaction's name and its entry point type, with
 * getters, setters and a ToString that prints both values quoted. It does not override Equals or
 * GetHashCode, so instances compare by reference.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations {

public class TransientBTNameAndType
{
	private string name;
	private string entryPointType;

	public TransientBTNameAndType(string name, string entryPointType)
	{
		this.name = name;
		this.entryPointType = entryPointType;
	}

	public virtual string getName()
	{
		return name;
	}

	public virtual void setName(string name)
	{
		this.name = name;
	}

	public virtual string getEntryPointType()
	{
		return entryPointType;
	}

	public virtual void setEntryPointType(string entryPointType)
	{
		this.entryPointType = entryPointType;
	}

	public override string ToString()
	{
		return "TransientBTNameAndType{" + "name='" + name + '\'' + ", entryPointType='" + entryPointType + '\'' + '}';
	}
}

}
