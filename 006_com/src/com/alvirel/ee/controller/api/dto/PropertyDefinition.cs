/*
 * Describes one configurable property: its type, name, description and required flag, plus
 * type-specific limits and defaults (allowed strings and a max length, numeric bounds kept as
 * strings, a default string or a default File). copy and deepCopy duplicate it, merge applies an
 * edited definition onto this one while the type stays fixed, and createValidProperty builds a
 * Property whose placeholder value fits the type. The static getDefinition and getDefaultValue let
 * Property look up a definition by name and read its default.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using System;

namespace com.alvirel.ee.controller.api.dto
{
	[Serializable]
	internal class PropertyDefinition : APersistentObject
	{
        /// <summary>
        /// Nullable; merge refuses to change it, and createValidProperty leaves the value unset
        /// while it is null.
        /// </summary>
        private PropertyType? type = null;
        private string name;
        private string description;
        private bool required;
        private string[] allowedStringValues = null;
        /// <summary>
        /// Defaults to 0; merge carries it over only for STRING definitions.
        /// </summary>
        private int stringMaxLen;
        /// <summary>
        /// Both numeric bounds are strings and nothing here parses them, so INTEGER and
        /// FLOATING_POINT share the same two fields.
        /// </summary>
        private string upperNumericBound;
        private string lowerNumericBound;

        //default values
        private string defaultStringValue = null;
        /// <summary>
        /// Used only by FILE definitions; getDefaultValue returns it in place of defaultStringValue
        /// for that type.
        /// </summary>
        private File defaultFileBinary = null;

        public virtual string getUpperNumericBound()
        {
            return upperNumericBound;
        }

        public virtual void setUpperNumericBound(string upperNumericBound)
        {
            this.upperNumericBound = upperNumericBound;
        }

        public virtual string getLowerNumericBound()
        {
            return lowerNumericBound;
        }

        public virtual void setLowerNumericBound(string lowerNumericBound)
        {
            this.lowerNumericBound = lowerNumericBound;
        }

        public override APersistentObject copy()
        {
            PropertyDefinition copy = new PropertyDefinition();
            // Keeps the id and version; deepCopy calls this method and then resets them.
            copy.setId(getId());
            copy.setVersion(getVersion());
            copy.setName(getName());
            copy.setType(getType());
            copy.setDescription(getDescription());
            copy.setRequired(isRequired());
            copy.setStringMaxLen(getStringMaxLen());
            copy.setDefaultStringValue(getDefaultStringValue());
            copy.setUpperNumericBound(getUpperNumericBound());
            copy.setLowerNumericBound(getLowerNumericBound());
            // The allowed-values array is copied slot by slot, so the copy and the original never
            // share the array; the strings themselves are shared, and .NET strings are immutable.
            string[] avals = getAllowedStringValues();
            if (avals != null)
            {
                string[] avalsCopy = new string[avals.Length];
                for (int i = 0; i < avalsCopy.Length; i++)
                {
                    avalsCopy[i] = avals[i];
                }
                copy.setAllowedStringValues(avalsCopy);
            }
            File fb = getDefaultFileBinary();
            if (fb != null)
            {
                // The default file goes through File.copy and is cast back, not passed by
                // reference.
                copy.setDefaultFileBinary((File)fb.copy());
            }
            return copy;
        }

        /// <summary>
        /// Merges the new state of this property definition with the current state
        /// </summary>
        public virtual void merge(PropertyDefinition newState)
        {
            // The type is checked first, so a mismatch throws before any field changes; types
            // compare as nullables, so null against null passes.
            if (getType() != newState.getType())
            {
                throw new System.ArgumentException("property type cannot be changed on merge: existing type=" + getType() + "; new type=" + newState.getType());
            }
            // Name, description and required are taken for every type, so for a null type or an
            // unlisted type these three are already updated when the default branch throws.
            setName(newState.getName());
            setDescription(newState.getDescription());
            setRequired(newState.isRequired());
            PropertyType? type = getType();
                switch (type)
                {
                    // Only the default string applies here; the max length, allowed values and
                    // bounds stay as they were.
                    case PropertyType.BOOLEAN:
                        setDefaultStringValue(newState.getDefaultStringValue());
                        break;
                    case PropertyType.STRING:
                        setStringMaxLen(newState.getStringMaxLen());
                        setAllowedStringValues(newState.getAllowedStringValues());
                        setDefaultStringValue(newState.getDefaultStringValue());
                        break;
                    case PropertyType.FILE:
                        // The incoming file's content is not taken over, only its name, and the
                        // local default is marked upload-pending; with no local default and an
                        // incoming file named x, a new File named x with uploadPending true is
                        // created.
                        File defaultFileBinary = newState.getDefaultFileBinary();
                        if (defaultFileBinary != null)
                        {
                            File thisDefault = getDefaultFileBinary();
                            if (thisDefault == null)
                            {
                                thisDefault = new File();
                                setDefaultFileBinary(thisDefault);
                            }
                            thisDefault.setUploadPending(true);
                            thisDefault.setFileName(defaultFileBinary.getFileName());
                        }
                        break;
                    // Both numeric types take over the two string bounds and nothing else.
                    case PropertyType.INTEGER:
                    case PropertyType.FLOATING_POINT:
                        setUpperNumericBound(newState.getUpperNumericBound());
                        setLowerNumericBound(newState.getLowerNumericBound());
                        break;
                    default:
                        throw new System.ArgumentException("Not allowed for type " + getType());
                }
        }

        public virtual PropertyType? getType()
        {
            return type;
        }

        public virtual void setType(PropertyType? type)
        {
            this.type = type;
        }

        public virtual string getName()
        {
            return name;
        }

        public virtual void setName(string name)
        {
            this.name = name;
        }

        public virtual string getDescription()
        {
            return description;
        }

        public virtual void setDescription(string description)
        {
            this.description = description;
        }

        public virtual bool isRequired()
        {
            return required;
        }

        public virtual void setRequired(bool required)
        {
            this.required = required;
        }

        public virtual string getDefaultStringValue()
        {
            return defaultStringValue;
        }

        /// <summary>
        /// This can contain values such as "true" or "false" for a property of type boolean
        /// </summary>
        /// <param name="defaultStringValue"> </param>
        public virtual void setDefaultStringValue(string defaultStringValue)
        {
            this.defaultStringValue = defaultStringValue;
        }

        public virtual File getDefaultFileBinary()
        {
            return defaultFileBinary;
        }

        public virtual void setDefaultFileBinary(File defaultFileBinary)
        {
            this.defaultFileBinary = defaultFileBinary;
        }

        public virtual int getStringMaxLen()
        {
            return stringMaxLen;
        }

        public virtual void setStringMaxLen(int stringMaxLen)
        {
            this.stringMaxLen = stringMaxLen;
        }

        public virtual string[] getAllowedStringValues()
        {
            return allowedStringValues;
        }

        /// <summary>
        /// params lets callers pass the values inline; the array is stored without a copy.
        /// </summary>
        public virtual void setAllowedStringValues(params string[] allowedStringValues)
        {
            this.allowedStringValues = allowedStringValues;
        }

        /// <summary>
        /// A linear scan that returns the first definition whose name equals the given one, or null
        /// when none matches.
        /// </summary>
        public static PropertyDefinition getDefinition(PropertyDefinition[] definitions, string name)
        {
            foreach (PropertyDefinition d in definitions)
            {
                if (d.getName().Equals(name))
                {
                    return d;
                }
            }
            return null;
        }
  
        public static object getDefaultValue(PropertyDefinition[] definitions, string name)
        {
            // An unknown name gives null from getDefinition, and the one-argument overload turns
            // that into a null result.
            return getDefaultValue(getDefinition(definitions, name));
        }

        /// <summary>
        /// FILE definitions return the default file; every other type returns its string default.
        /// </summary>
        public static object getDefaultValue(PropertyDefinition definition)
        {
            if (definition != null)
            {
                // A null type also counts as not FILE here, so it returns the string default.
                if (definition.getType() != PropertyType.FILE)
                {
                    return definition.getDefaultStringValue();
                }
                else
                {
                    return definition.getDefaultFileBinary();
                }
            }
            return null;
        }

        public override string ToString()
        {
            return "PropertyDefinition ( " + base.ToString() + "    id = " + getId() + "    type = " + type + "    name = " + name + "    description = " + description + "    required = " + required + "    allowedStringValues = " + ArrayUtilsHelper.arrayOfCustomObjectsToString(allowedStringValues) + "    defaultStringValue = " + defaultStringValue + "    stringMaxLen = " + stringMaxLen + "    upperNumericBound = " + upperNumericBound + "    lowerNumericBound = " + lowerNumericBound + "    defaultFileBinary = " + defaultFileBinary?.ToString() + "     )";

        }

      /// <summary>
      /// Builds a new Property bound to this same definition object, not a copy, and gives it a
      /// placeholder value chosen by type.
      /// </summary>
      public virtual Property createValidProperty()
      {
          Property property = new Property();
          property.setDefinition(this);
          PropertyType? type = this.type;
          // With no type set, the property keeps no value at all.
          if (type != null)
              switch (type)
              {
                  case com.alvirel.ee.controller.api.constants.PropertyType.STRING:
                      // STRING prefers the first allowed value; with none allowed, a required
                      // definition gets a fixed non-blank placeholder and an optional one a single
                      // space, so allowed values {x, y} give x and a required definition with none
                      // gives "string-value".
                      string[] avals = getAllowedStringValues();
                      if (avals != null && avals.Length > 0)
                      {
                          property.setStringValue(avals[0]);
                      }
                      else if (required)
                      {
                          property.setStringValue("string-value");
                      }
                      else
                      {
                          property.setStringValue(" ");
                      }
                      break;
                  case com.alvirel.ee.controller.api.constants.PropertyType.FILE:
                      // FILE gets a new File that carries only a placeholder name.
                      File f = new File();
                      f.setFileName("file.txt");
                      property.setFileBinary(f);
                      break;
                  case com.alvirel.ee.controller.api.constants.PropertyType.BOOLEAN:
                      // bool.ToString gives "True" with a capital T.
                      property.setStringValue(true.ToString());
                      break;
                  case com.alvirel.ee.controller.api.constants.PropertyType.INTEGER:
                  case com.alvirel.ee.controller.api.constants.PropertyType.FLOATING_POINT:
                      // Both numeric types get the string "0".
                      property.setStringValue(Convert.ToString(0));
                      break;
              }
          return property;
        }

        /// <summary>
        /// @since 3.8.0
        /// </summary>
        /// <returns> a deep copy of the object </returns>
        public virtual PropertyDefinition deepCopy()
        {
            // Reuses copy, which already duplicates every field, then resets the id and version to
            // 0 so the result no longer carries this object's identity.
            PropertyDefinition copy = (PropertyDefinition)this.copy(); //ok to cast because of override of copy()
            copy.setId(0L);
            copy.setVersion(0);
            return copy;
        }

    }
}
