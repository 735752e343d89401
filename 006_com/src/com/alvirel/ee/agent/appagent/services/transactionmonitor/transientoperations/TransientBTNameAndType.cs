/*
 * Holds a business transaction's name and entry point type, both of which callers can read and
 * replace. The name lives in field s of an abq object created with each instance, while the type
 * is a plain string.
 */
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations{
	/// <summary>
	/// Mutable holder of a business transaction's name and entry point type.
	/// </summary>
	public class TransientBTNameAndType
	{
		/// <summary>
		/// Created in the field initializer, so the constructor and setName can write s without
		/// checking for null.
		/// </summary>
		private com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.ta.abq _name = new com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.ta.abq();
		private string _entryPointType;
		public TransientBTNameAndType(string name, string entryPointType)
		{
			this._name.s = name;
			this._entryPointType = entryPointType;
		}
	
		public virtual string getName()
		{
			return _name.s;
		}
	
		public virtual void setName(string name)
		{
			this._name.s = name;
		}
	
		public virtual string getEntryPointType()
		{
			return _entryPointType;
		}
	
		public virtual void setEntryPointType(string entryPointType)
		{
			this._entryPointType = entryPointType;
		}
	
		/// <summary>
		/// Wraps both values in single quotes, so a null value shows as empty quotes.
		/// </summary>
		public override string ToString() {
			return new System.Text.StringBuilder("TransientBTNameAndType{name='").
							Append(_name.s).Append('\'').
							Append(", entryPointType='").Append(_entryPointType).Append('\'').
							Append('}').ToString();
							
		}
		
	}
}
