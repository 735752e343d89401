namespace com.alvirel.ee.controller.api.dto.federation
{

	using com.alvirel.ee.controller.api.constants;

	/// <summary>
	/// This is used to uniquely identify any metadata entity prior to registration (which creates numerical ids).
	/// 
	/// MetricId (metricKey, id)
	/// BTId (agentType, applicationName, tierName, internalName)
	/// BackendId agentType, backendType, remoteService, userFriendlyName, (applicationComponentId is not needed, since BT is already global).
	/// Similarly for Node.
	/// </summary>
	public class UnregisteredMetadataKey : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private readonly string accountKey;
		private readonly string id;
		private readonly EntityType? entityType;

		public UnregisteredMetadataKey(string accountKey, string id, EntityType? entityType)
		{
			this.accountKey = accountKey;
			this.id = id;
			this.entityType = entityType;
		}

		public virtual string getAccountKey()
		{
			return accountKey;
		}

		public virtual string getId()
		{
			return id;
		}

		public virtual EntityType? getEntityType()
		{
			return entityType;
		}

		public override string ToString()
		{
			return "UnregisteredMetadataKey{" + "accountKey='" + accountKey + '\'' + ", id='" + id + '\'' + ", entityType=" + entityType + '}';
		}

		/// <summary>
		/// Any UnregisteredMetadataKey, subclasses included, can compare equal. accountKey and id
		/// must be non-null, or Equals throws.
		/// </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (!(o is UnregisteredMetadataKey))
			{
				return false;
			}

			UnregisteredMetadataKey that = (UnregisteredMetadataKey)o;

			if (!accountKey.Equals(that.accountKey))
			{
				return false;
			}
			if (!id.Equals(that.id))
			{
				return false;
			}
			return entityType == that.entityType;
		}

		/// <summary>
		/// The hash uses the same three fields as Equals, so equal keys hash alike. A null
		/// accountKey or id throws here. A null entityType hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			int result = accountKey.GetHashCode();
			result = 31 * result + id.GetHashCode();
			result = 31 * result + entityType.GetHashCode();
			return result;
		}
	}

}
