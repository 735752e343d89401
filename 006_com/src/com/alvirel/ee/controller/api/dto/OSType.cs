/*
 * Operating-system type config object whose identity is only the name it gets from AConfigObject:
 * Equals and GetHashCode look at getName() alone, two null names count as equal, and ToString
 * wraps the name in parentheses.
 */
using System;

namespace com.alvirel.ee.controller.api.dto
{
	[Serializable]
	internal class OSType : AConfigObject
	{
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }
            if (obj is OSType)
            {
                OSType other = (OSType) obj;
                if (other.getName() == null)
                {
                    return (getName() == null);
                }
                return other.getName().Equals(getName());
            }
            return false;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // A null name hashes to 37*17 - 1 = 628, and a set name hashes to 629 plus the name's
            // own hash.
            hash = 37 * hash + (getName() == null ? -1 : getName().GetHashCode());
            return hash;
        }

        public override string ToString()
        {
            return "OSType (" + getName() + ")";
        }

	}
}
