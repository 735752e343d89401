/*
 * Represents a service endpoint whose identity is its name, its type and an excluded flag. Name
 * and type must be non-null when the endpoint is built. The hash is computed once in the
 * constructor from the same three values Equals compares, which keeps the two consistent for
 * dictionary and set use. A separate add ID, kept in an atomic long, can be assigned later
 * together with a flag recording that it was assigned. Neither the ID nor that flag takes part in
 * equality, hashing or the string form.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.nullable;
using com.alvirel.ee.util.spi;
using com.ralbevel.ee.dto.pb;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{

	public class ServiceEndpoint
	{
		private readonly string serviceEndpointName;
		private readonly ServiceEndpointType? serviceEndpointType;
		/// <summary>
		/// Mutable after construction. Reads and writes go through the atomic long rather than a
		/// plain field.
		/// </summary>
		private readonly IAgentAtomicLong addId = new com.alvirel.ee.util.csspecific.atomic.AtomicLong();
		private readonly int hashCode;
		private SQLStatementDetails.ServiceEndpointFlags flags = new SQLStatementDetails.ServiceEndpointFlags();

		public ServiceEndpoint(string serviceEndPointName, ServiceEndpointType? serviceEndPointType) : this(serviceEndPointName, serviceEndPointType, false)
		{
		}

		public ServiceEndpoint(string serviceEndPointName, ServiceEndpointType? serviceEndPointType, bool bExcluded)
		{
			if (serviceEndPointName == null || serviceEndPointType == null)
			{
				throw new System.ArgumentException("ServiceEndPoint must specify a name and a type");
			}
			this.serviceEndpointName = serviceEndPointName;
			this.serviceEndpointType = serviceEndPointType;
			flags.excluded = bExcluded;

			// All three inputs are readonly or fixed at construction, so the hash can be cached.
			// Each step multiplies the running value by 31 before adding the next part's hash.
			int a = 17;
			a = 31 * a + serviceEndPointName.GetHashCode();
			a = 31 * a + serviceEndPointType.GetHashCode();
			a = 31 * a + bExcluded.GetHashCode();
			this.hashCode = a;
		}

		public virtual string getServiceEndPointName()
		{
			return this.serviceEndpointName;
		}

		/// <summary>
		/// Endpoints with the same name but different types get distinct strings. Endpoints that
		/// differ only in the excluded flag share one.
		/// </summary>
		public virtual string getUniqueServiceEndpointName()
		{
			return this.serviceEndpointName + ":" + this.serviceEndpointType;
		}

		/// <summary>
		/// Value cannot throw here because the constructor rejects a null type.
		/// </summary>
		public virtual string getServiceEndpointTypeString()
		{
			return EnumHelper.getName<ServiceEndpointType>((int)this.serviceEndpointType.Value, this.serviceEndpointType);
		}

		public virtual ServiceEndpointType? getServiceEndPointType()
		{
			return this.serviceEndpointType;
		}

		public virtual bool isExcluded()
		{
			return flags.excluded;
		}

		public override bool Equals(object obj)
		{
			ServiceEndpoint other;
			if (obj == (object)this)
			{
				return true;
			}
			if (!(obj is ServiceEndpoint))
			{
				return false;
			}
			other = (ServiceEndpoint)obj;
			// Compares the type first, then the name, then the excluded flag. These are the same
			// three inputs as the cached hash.
			return this.serviceEndpointType.Equals((object)other.getServiceEndPointType()) && this.serviceEndpointName.Equals(other.getServiceEndPointName()) && flags.excluded == other.isExcluded();
		}

		public virtual long? getAddID()
		{
			// Returns the stored value even if no ID was ever set. Call isAddIdSet to tell an
			// assigned ID from the initial value.
			return Convert.ToInt64(addId.get());
		}

		public virtual void setAddID(long? addID)
		{
			// A null argument changes nothing, so once an ID is set it cannot be cleared through
			// this method.
			if (addID.HasValue)
			{
				this.addId.set(NullableTypeUtil.getNonNullableValue<long>(addID));

				this.flags.addIdSet = true;
			}
		}

		public virtual bool isAddIdSet()
		{
			return this.flags.addIdSet;
		}

		public override int GetHashCode()
		{
			return this.hashCode;
		}

		public override string ToString()
		{
			// The type name comes from the same EnumHelper lookup as getServiceEndpointTypeString.
			// The add ID is left out.
			return "{name: " + serviceEndpointName + ", type: " + EnumHelper.getName<ServiceEndpointType>((int)this.serviceEndpointType.Value, this.serviceEndpointType) + ", excluded: " + this.flags.excluded + "}";
		}
	}
}
