/*
 * Adds a name string to the hierarchical config base. Its deepCopy first lets the base copy the
 * agent type and attached entity, then copies the name.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	public abstract class ASubHierarchicalConfigObject : AHierarchicalConfigObject
	{
		protected ASubHierarchicalConfigObject()
		{
		}

		private const long serialVersionUID = 1L;
		protected internal string name;

		/// <returns> config object name </returns>
		public virtual string getName()
		{
			return name;
		}

		/// <param name="name"> config object name </param>
		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual void deepCopy(ASubHierarchicalConfigObject dto)
		{
			base.deepCopy(dto);
			dto.setName(name);
		}
	}

}
