/*
 * Records a dropped business transaction by name and type, with an atomic counter. fromString and
 * valueToString turn the type and counter into "type;count" text and back. droppedCount is a
 * separate plain int that neither of them touches.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System;
	using BusinessTransactionType = com.alvirel.ee.controller.api.dto.transactionmonitor.BusinessTransactionType;
	using com.alvirel.ee.util.csspecific.atomic;
	using com.alvirel.ee.util.enums;
	using com.alvirel.ee.util.spi;
	using com.alvirel.ee.util.stringop;

	internal class DroppedTransaction
	{
		/// <summary>
		/// The counter starts at 1, so a newly made record already counts one drop. It is
		/// NonSerialized, so a deserialized copy gets no counter from the stream.
		/// </summary>
		[NonSerialized]
		private IAgentAtomicInteger count = new AgentAtomicIntegerImpl(1);
		private string name;

		private BusinessTransactionType? type;

		/// <summary>
		/// This value is independent of count; incrementCount and setCount leave it alone.
		/// </summary>
		private int droppedCount;

		public DroppedTransaction()
		{
		}

		public DroppedTransaction(string btName, BusinessTransactionType? type)
		{
			name = btName;
			this.type = type;
		}

		public virtual void incrementCount()
		{
			count.incrementAndGet();
		}

		public virtual IAgentAtomicInteger getCount()
		{
			return count;
		}

		/// <summary>
		/// Copies the number out of value into the existing counter, so the two counters stay
		/// separate objects.
		/// </summary>
		public virtual void setCount(IAgentAtomicInteger value)
		{
			count.set(value.get());
		}

		public virtual string getName()
		{
			return name;
		}

		public virtual void setName(string name)
		{
			this.name = name;
		}

		public virtual BusinessTransactionType? getType()
		{
			return type;
		}

		public virtual void setType(BusinessTransactionType? value)
		{
			type = value;
		}

		/// <summary>
		/// Expects text split by ';' into exactly two parts. For example, "T;5" gives a record with
		/// type parsed from "T" and count 5. Any other number of parts returns null. A non-numeric
		/// count makes Convert.ToInt32 throw FormatException.
		/// </summary>
		public static DroppedTransaction fromString(string name, string value)
		{
			string[] s = StringRegexOperations.Split(value, ";");
			if (s.Length == 2)
			{
				DroppedTransaction droppedTransaction = new DroppedTransaction(name, EnumHelper.getEnum<BusinessTransactionType>(typeof(BusinessTransactionType), s[0]));
				droppedTransaction.count.set(System.Convert.ToInt32(s[1]));
				return droppedTransaction;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// This is the reverse of fromString, apart from the name. A null type prints as an empty
		/// string, which gives ";1".
		/// </summary>
		public virtual string valueToString()
		{
			return this.type.ToString() + ";" + this.count.get().ToString();
		}

		public virtual void setDroppedCount(int droppedCount)
		{
			this.droppedCount = droppedCount;
		}

		public virtual int getDroppedCount()
		{
			return droppedCount;
		}
	}

}
