/*
 * Pairs one OSType with the array of property definitions that apply to it, as a plain holder with
 * getters, setters and a ToString that prints both.
 */
using com.alvirel.ee.util.collections;
using System;

namespace com.alvirel.ee.controller.api.dto
{
    [Serializable]
    internal class OSTypedPropertyDefinitions
    {

        private OSType osType;
        private PropertyDefinition[] propertyDefinitions;

        public virtual OSType getOsType()
        {
            return osType;
        }

        public virtual void setOsType(OSType osType)
        {
            this.osType = osType;
        }

        public virtual PropertyDefinition[] getPropertyDefinitions()
        {
            return propertyDefinitions;
        }

        public virtual void setPropertyDefinitions(PropertyDefinition[] propertyDefinitions)
        {
            this.propertyDefinitions = propertyDefinitions;
        }

        public override string ToString()
        {
            // The null-conditional keeps a missing osType from throwing, and the definitions array
            // is rendered element by element through ArrayUtilsHelper.
            return "OSTypedPropertyDefinitions ( osType = " + osType?.ToString() + "    propertyDefinitions = " + ArrayUtilsHelper.arrayOfCustomObjectsToString(propertyDefinitions) + "     )";
        }
    }
}
