/*
 * Identifies an exit point called from a transaction, either by an exit-point type string or by
 * the id of a custom exit-point definition, with customExitPoint choosing which one is active.
 * Equality, hashing and ToString read only the active identifier, so the synchronous flag and the
 * inactive field never affect them.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	
	public class TransactionExitPointCall
	{
		private string exitPointType;
		private long customExitPointDefinitionId;
		private bool customExitPoint;
		/// <summary>
		/// Defaults to true, which the no-argument constructor keeps.
		/// </summary>
		private bool synchronous = true;

		public TransactionExitPointCall(string exitPointType)
		{
			this.exitPointType = exitPointType;
			this.customExitPoint = false;
			// For a standard type, TransactionExitPointTypeHelper decides whether the call is
			// synchronous; custom exit points are always treated as synchronous.
			this.synchronous = TransactionExitPointTypeHelper.isSynchronous(exitPointType);
		}

		public TransactionExitPointCall(long customExitPointDefinitionId)
		{
			this.customExitPointDefinitionId = customExitPointDefinitionId;
			this.customExitPoint = true;
			this.synchronous = true;
		}

		public TransactionExitPointCall()
		{
		}

		/// <summary>
		/// Copies all four fields through the setters, the synchronous flag included.
		/// </summary>
		public virtual TransactionExitPointCall copy()
		{
			TransactionExitPointCall clone = new TransactionExitPointCall();
			clone.setExitPointType(this.getExitPointType());
			clone.setCustomExitPointDefinitionId(this.getCustomExitPointDefinitionId());
			clone.setCustomExitPoint(this.isCustomExitPoint());
			clone.setSynchronous(this.isSynchronous());
			return clone;
		}

		public virtual string getExitPointType()
		{
			return this.exitPointType;
		}

		public virtual void setExitPointType(string exitPointType)
		{
			this.exitPointType = exitPointType;
		}

		public virtual long getCustomExitPointDefinitionId()
		{
			return this.customExitPointDefinitionId;
		}

		public virtual void setCustomExitPointDefinitionId(long customExitPointDefinitionId)
		{
			this.customExitPointDefinitionId = customExitPointDefinitionId;
		}

		public virtual bool isCustomExitPoint()
		{
			return this.customExitPoint;
		}

		public virtual void setCustomExitPoint(bool customExitPoint)
		{
			this.customExitPoint = customExitPoint;
		}

		public override string ToString()
		{
			if (!customExitPoint)
			{
				return exitPointType;
			}
			return customExitPointDefinitionId + "";
		}

		public virtual bool isSynchronous()
		{
			return this.synchronous;
		}

		public virtual void setSynchronous(bool synchronous)
		{
			this.synchronous = synchronous;
		}

		public override int GetHashCode()
		{
			object value = this.exitPointType;
			if (this.customExitPoint)
			{
				value = this.customExitPointDefinitionId;
			}
			return APersistentObject.calculateHashCode(value);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (!(obj is TransactionExitPointCall))
			{
				return false;
			}
			TransactionExitPointCall other = (TransactionExitPointCall) obj;
			if (other.customExitPoint != this.customExitPoint)
			{
				return false;
			}
			if (this.customExitPoint)
			{
				return this.customExitPointDefinitionId == other.customExitPointDefinitionId;
			}
			// Two standard calls are equal when their type strings are equal.
			return this.exitPointType.Equals(other.exitPointType);
		}
	}
}
