/*
 * Holds one value for a PropertyDefinition, either a string or, for FILE-typed definitions, a
 * File, and the definition's type decides which one counts. Static helpers find a property in an
 * array by its definition's name, read its effective value, fall back to the definition's default
 * when the property is absent, and build default properties from definitions through
 * createValidProperty. copy keeps the id and version, while deepCopy resets them to zero; both
 * duplicate the file and the definition.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.alvirel.ee.controller.api.dto
{
    /// <summary>
    /// Property is a convenience class to receive name and value from the action framework. It's not mapped to a table, but it is a child of Action and a parent of Property Value.
    /// </summary>
    [Serializable]
    internal class Property : APersistentObject
    {
        /// <summary>
        /// Both value fields can be set at once, but getPropertyValue reads only the one that
        /// matches the definition type.
        /// </summary>
        private PropertyDefinition definition = null;
        private string stringValue;
        private File fileBinary = null;

        public Property()
        {
        }

        public Property(PropertyDefinition definition, string stringValue)
        {
            this.definition = definition;
            this.stringValue = stringValue;
        }

        public override APersistentObject copy()
        {
            Property copy = new Property();
            // copy keeps the persistent id and version, so the duplicate carries the same identity
            // as this object.
            copy.setId(getId());
            copy.setVersion(getVersion());
            copy.setStringValue(getStringValue());
            File fBinary = getFileBinary();
            if (fBinary != null)
            {
                // The file and the definition are duplicated through their own copy methods and
                // cast back, not shared by reference.
                copy.setFileBinary((File)fBinary.copy());
            }

            PropertyDefinition d = getDefinition();
            if (d != null)
            {
                copy.setDefinition((PropertyDefinition)d.copy());
            }
            return copy;
        }

        /// <summary>
        /// @since 3.8.0
        /// </summary>
        /// <returns> a deep copy of the object </returns>
        public virtual Property deepCopy()
        {
            Property copy = new Property();
            // Unlike copy, the identity fields are reset to 0.
            copy.setId(0L);
            copy.setVersion(0);
            copy.setStringValue(getStringValue());
            File fBinary = getFileBinary();
            if (fBinary != null)
            {
                copy.setFileBinary(fBinary.deepCopy());
            }
            PropertyDefinition d = getDefinition();
            if (d != null)
            {
                // PropertyDefinition.deepCopy also resets the definition's own id and version to
                // 0.
                copy.setDefinition(d.deepCopy());
            }
            return copy;

        }

        public virtual string getStringValue()
        {
            return stringValue;
        }

        public virtual void setStringValue(string stringValue)
        {
            this.stringValue = stringValue;
        }

        public virtual PropertyDefinition getDefinition()
        {
            return definition;
        }

        public virtual void setDefinition(PropertyDefinition definition)
        {
            this.definition = definition;
        }

        public virtual File getFileBinary()
        {
            return fileBinary;
        }

        public virtual void setFileBinary(File fileBinary)
        {
            this.fileBinary = fileBinary;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }
            if (obj is Property)
            {
                Property prop = (Property)obj;
                // Equality uses the definition name plus the effective value (the File for FILE,
                // the string otherwise), so the definition's other fields are ignored.
                return getDefinition().getName().Equals(prop.getDefinition().getName()) && getPropertyValue(this).Equals(getPropertyValue(prop));

            }
            return false;
        }

        public override int GetHashCode()
        {
            int result = (definition != null ? definition.GetHashCode() : 0);
            // A null effective value adds 0, so a property with no definition and no value hashes
            // to 0.
            result = 31 * result + (getPropertyValue(this)?.GetHashCode() ?? 0);
            return result;
        }

        public static object getRequiredPropertyValue(Property[] properties, string name)
        {
            // An unknown name makes getProperty return null, and getPropertyValue then returns
            // null.
            return getPropertyValue(getProperty(properties, name));
        }

        public static object getPropertyValue(Property property)
        {
            if (property != null)
            {
                // Picks the value by the definition's type: a FILE property yields its File and
                // every other type its string, even when the other field is also set.
                if (property.getDefinition().getType() == PropertyType.FILE)
                {
                    return property.getFileBinary();
                }
                return property.getStringValue();
            }
            return null;
        }

        /// <summary>
        /// A linear scan in array order in which the first name match wins, so a later property
        /// with the same name is never returned.
        /// </summary>
        public static Property getProperty(Property[] properties, string name)
        {
            //============not orderly array, use tranverse
            foreach (Property p in properties)
            {
                if (p.getDefinition().getName().Equals(name))
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// A present property wins even when its value is null; only an absent property falls back
        /// to the definition's default.
        /// </summary>
        public static object getDefaultPropertyValue(Property[] properties, PropertyDefinition[] definitions, string name)
        {
            Property p = getProperty(properties, name);
            if (p != null)
            {
                return getPropertyValue(p);
            }
            return PropertyDefinition.getDefaultValue(definitions, name);
        }

        public override string ToString()
        {
            return "Property ( " + base.ToString() + "    id = " + getId() + "    definition = " + definition?.ToString() + "    stringValue = " + stringValue + "    fileBinary = " + fileBinary?.ToString() + "     )";
        }

        /// <param name="definitions"> property definitions </param>
        /// <returns> the array of default properties for a given set of definitions </returns>
        public static Property[] createPropertiesForDefinitions(params PropertyDefinition[] definitions)
        {
            // Each definition yields one default property, in the same order; for example, a
            // STRING definition with allowed values {a, b} gives a property holding a.
            List<Property> properties = new List<Property>(definitions.Length);
            foreach (PropertyDefinition definition in definitions)
            {
                properties.Add(definition.createValidProperty());
            }
            return CollectionHelper.collectionToArray(properties, new Property[0]);
        }

        public static PropertyDefinition[] getPropertyDefinitionsOfProperties(Property[] properties)
        {
            // A null input gives an empty array, not null.
            if (properties == null) return new PropertyDefinition[0];

            PropertyDefinition[] definitions = new PropertyDefinition[properties.Length];
            int i = 0;
            foreach (Property property in properties)
            {
                // Each output slot holds the definition of the property in the same position, and
                // the definition is not copied.
                definitions[i++] = property.getDefinition();
            }

            return definitions;
        }
    }
}
