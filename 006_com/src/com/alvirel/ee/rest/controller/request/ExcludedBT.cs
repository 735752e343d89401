/*
 * Serializable value that holds a name and an entry point type string. The constructor also fills
 * an obsolete nullable enum when the string is a legacy type. getEntryPointTypeString falls back
 * to that enum only when the string is null. Equality and hashing use the name and the string
 * only, never the enum.
 */
using System;

using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor ;
using com.alvirel.ee.util.collections ;

namespace com.alvirel.ee.rest.controller.request
{
    public class ExcludedBT :  RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {

        private const long serialVersionUID = 1L;
        private String name;
        /// <summary>
        /// Nullable, so it stays empty when the type string is not a legacy one.
        /// </summary>
        [Obsolete]private TransactionEntryPointType? entryPointType;
        private String entryPointTypeString;

        /// <summary>
        /// The string is always kept as given; the enum is set only when
        /// TransactionEntryPointTypeHelper.isLegacyType accepts it.
        /// </summary>
        public ExcludedBT(String name, String entryPointType)
        {
            this.name = name;
            if (TransactionEntryPointTypeHelper.isLegacyType(entryPointType))
            {
                this.entryPointType = TransactionEntryPointTypeStringHelper.getEnum(entryPointType);
            }
            this.entryPointTypeString = entryPointType;
        }

        public virtual String getName()
        {
            return name;
        }

        [Obsolete]public virtual TransactionEntryPointType? getEntryPointType()
        {
            return entryPointType;
        }

        /// <summary>
        /// Returns the stored string when present; only when the string is null and the enum has a
        /// value is the text rebuilt from the enum.
        /// </summary>
        public virtual String getEntryPointTypeString()
        {
            // Handle old agent calls.

            if (this.entryPointTypeString == null && this.entryPointType.HasValue)
            {
                return TransactionEntryPointTypeStringHelper.getString(this.entryPointType);
            }
            else
            {
                return entryPointTypeString;
            }
        }

        public override  bool Equals(Object o)
        {
            if (o == this)
            {
                return true;
            }
            // compareObjectTypes guards the cast below; when it fails, the method returns false.
            if (EqualsUtil.compareObjectTypes(this, o))
            {
                ExcludedBT eBT = (ExcludedBT)o;
                // The enum is left out, so two instances with the same name and string are equal
                // whatever their enum holds.
                return EqualsUtil.compareObjectFields(new Object[] {
                    this.name, this.entryPointTypeString
                    }, new Object[] {
                    eBT.name, eBT.entryPointTypeString
                });
            }
            return false;
        }

        public override  int GetHashCode()
        {
            // Starts at 17 and applies 37 * result + hash for each non-null field. A null field is
            // skipped rather than counted as 0, so two null fields give 17.
            int result = 17;
            if (this.name != null)
            {
                result = (37 * result) + this.name.GetHashCode();
            }
            if (this.entryPointTypeString != null)
            {
                result = (37 * result) + this.entryPointTypeString.GetHashCode();
            }
            return result;
        }

        public override  String ToString()
        {
            return "Excluded BT [" + this.name + "] , Entry Point Type [" + this.entryPointTypeString + "]";
        }
    }
}
