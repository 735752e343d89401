using System;
using System.Collections.Generic;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto
{

	internal class AScopedConfigObject : AConfigObject
	{
	  
	  private bool builtIn = false;
	  
	  private string createdBy;
	  
	  private DateTime createdOn;
	  
	  private string modifiedBy;

	  
	  private DateTime modifiedOn;
	  
	  public virtual void setBuiltIn(bool builtIn)
	  {
		this.builtIn = builtIn;
	  }

	  public virtual bool isBuiltIn()
	  {
		return builtIn;
	  }

	  
	  public virtual string getCreatedBy()
	  {
		return createdBy;
	  }
	  
	  public virtual void setCreatedBy(string createdBy)
	  {
		this.createdBy = createdBy;
	  }
	  
	  public virtual DateTime getCreatedOn()
	  {
		return createdOn;
	  }
	  
	  public virtual void setCreatedOn(DateTime createdOn)
	  {
		this.createdOn = createdOn;
	  }
	  
	  public virtual string getModifiedBy()
	  {
		return modifiedBy;
	  }
	  
	  public virtual void setModifiedBy(string modifiedBy)
	  {
		this.modifiedBy = modifiedBy;
	  }

	  
	  public virtual DateTime getModifiedOn()
	  {
		return modifiedOn;
	  }
	  
	  public virtual void setModifiedOn(DateTime modifiedOn)
	  {
		this.modifiedOn = modifiedOn;
	  }

	  public override string ToString()
	  {
		return "AScopedConfigObject ( " + base.ToString() + "    builtIn = " + builtIn + "    createdBy = " + createdBy + "    createdOn = " + createdOn + "    modifiedBy = " + modifiedBy + "    modifiedOn = " + modifiedOn + "     )";
	  }
	  
	  /// <summary>
	  /// Merges two property definition arrays by name. Either side null or empty returns the other
	  /// side's array itself, not a copy, so callers may get back an array they already hold.
	  /// </summary>
	  protected internal virtual PropertyDefinition[] merge(PropertyDefinition[] existingDefs, PropertyDefinition[] newDefs)
	  {
		if (existingDefs == null || existingDefs.Length == 0)
		{
		  // Nothing to merge, old properties defs does not exist.
		  return newDefs;
		}

		if (newDefs == null || newDefs.Length == 0)
		{
		  // Nothing to merge, new properties defs list is empty or null.
		  return existingDefs;
		}

		// Keyed by name so a new definition with the same name merges into the existing one
		// instead of being appended. The result comes from the map's values, so output order is
		// not input order.
		ADMap<string, PropertyDefinition> propDefMap = new ADHashMap<string, PropertyDefinition>();

		// First, build a map of the existing propDefs since the order of the propDefs is not guaranteed, though this
		// may be wasteful in simple cases.
		ADHashSet<string> existingPropDefNameSet = new ADHashSet<string>();
		foreach (PropertyDefinition existingDef in existingDefs)
		{
		  string name = existingDef.getName();
		  if (name == null)
		  {
			  throw new System.ArgumentException("encountered existing property definition with no name");
		  }
		  // A repeated name on either side throws rather than letting the later entry silently
		  // replace the earlier one in the map.
		  if (!existingPropDefNameSet.add(name))
		  {
			  throw new System.ArgumentException("existing property definition names must be unique for merge to succeed");
		  }
		  propDefMap.put(name, existingDef);
		}

		ADHashSet<string> newPropDefNameSet = new ADHashSet<string>();
		foreach (PropertyDefinition newDef in newDefs)
		{
		  string name = newDef.getName();
		  if (name == null)
		  {
			  throw new System.ArgumentException("encountered new property definition with no name");
		  }
		  if (!newPropDefNameSet.add(name))
		  {
			  throw new System.ArgumentException("new property definition names must be unique for merge to succeed");
		  }
		  if (propDefMap.containsKey(name))
		  {
			// merge with existing propDef
			propDefMap.get(name).merge(newDef);
		  }
		  else
		  {
			// add as new propDef
			propDefMap.put(name, newDef);
		  }
		}

		return CollectionHelper.collectionToArray(propDefMap.values(),new PropertyDefinition[propDefMap.values().Count]);
	  }
	  
	  /// <summary>
	  /// Merges per-OS groups of definitions. The untyped group (null OS type) comes first, then
	  /// groups whose OS type appears in newDefs, then groups found only in existingDefs.
	  /// </summary>
	  protected internal virtual OSTypedPropertyDefinitions[] merge(OSTypedPropertyDefinitions[] existingDefs, OSTypedPropertyDefinitions[] newDefs)
	  {
		if (existingDefs == null || existingDefs.Length == 0)
		{
		  // Nothing to merge, old properties defs does not exist.
		  return newDefs;
		}

		if (newDefs == null || newDefs.Length == 0)
		{
		  // Nothing to merge, new properties defs list is empty or null.
		  return existingDefs;
		}

		// Build a map of the OS typed existing list of property definitions for lookup, validating element non-null and
		// no duplicate OSTypes
		ADMap<OSType, OSTypedPropertyDefinitions> existingDefMap = new ADHashMap<OSType, OSTypedPropertyDefinitions>();
		foreach (OSTypedPropertyDefinitions existingDef in existingDefs)
		{
		  if (existingDef == null)
		  {
			  throw new System.ArgumentException("array of existing OS typed property definitions contains a null element");
		  }
		  // put returns the previous value for the key, so a non-null result means the OS type was
		  // already seen. A null OS type is a valid key here and is handled as the untyped group.
		  if (existingDefMap.put(existingDef.getOsType(),existingDef) != null)
		  {
			  throw new System.ArgumentException("duplicate OS type in array of existing OS typed property definitions");
		  }
		}

		// Build a map of the OS typed new list of property definitions for lookup, validating element non-null and no
		// duplicate OSTypes
		ADMap<OSType, OSTypedPropertyDefinitions> newDefMap = new ADHashMap<OSType, OSTypedPropertyDefinitions>();
		foreach (OSTypedPropertyDefinitions newDef in newDefs)
		{
		  if (newDef == null)
		  {
			  throw new System.ArgumentException("array of new OS typed property definitions contains a null element");
		  }
		  if (newDefMap.put(newDef.getOsType(),newDef) != null)
		  {
			  throw new System.ArgumentException("duplicate OS type in array of new OS typed property definitions");
		  }
		}

		// Merged list of OS typed property definitions
		IList<OSTypedPropertyDefinitions> mergedDefs = new List<OSTypedPropertyDefinitions>();

		// First, merge the untyped property definitions (OSType null element) if they exist
		OSTypedPropertyDefinitions existingOSTypedDefs = existingDefMap.remove(null);
		OSTypedPropertyDefinitions newOSTypedDefs = newDefMap.remove(null);
		mergeAndAddToList(mergedDefs, existingOSTypedDefs, newOSTypedDefs);

		// Next, merge all OS typed property definitions. For the OSTypes that exist in both maps, we will merge the
		// property definitions; OSTypes that exist only in the new map definitions will be added as new; OSTypes that
		// exist only in the existing map will be left to the leftover processing below
		foreach (OSType osType in newDefMap.Keys)
		{
		  // remove, not get, so that after this loop existingDefMap holds only the OS types
		  // missing from newDefs.
		  OSTypedPropertyDefinitions existingDef = existingDefMap.remove(osType);
		  OSTypedPropertyDefinitions newDef = newDefMap.get(osType);
		  mergeAndAddToList(mergedDefs, existingDef, newDef);
		}

		// Add any leftover entries that exist only in the existing map with no equivalent entry in the new list of
		// OS typed property definitions
		if (!(existingDefMap.isEmpty()))
		{
		  foreach (OSType osType in existingDefMap.Keys)
		  {
			OSTypedPropertyDefinitions @out = existingDefMap.get(osType);
			if (@out == null)
			{
			  throw new System.NullReferenceException("failed lookup for OS type [" + osType + "] in map: " + existingDefMap);
			}
			mergedDefs.Add(@out);
		  }
		}

		return CollectionHelper.collectionToArray(mergedDefs, new OSTypedPropertyDefinitions[mergedDefs.Count]);
	  }
	  
	  /// <summary>
	  /// Adds whichever of the two groups exists, or their merge if both do. Adds nothing when both
	  /// are null.
	  /// </summary>
	  private void mergeAndAddToList(IList<OSTypedPropertyDefinitions> mergedDefs, OSTypedPropertyDefinitions existingDefs, OSTypedPropertyDefinitions newDefs)
	  {
		if (mergedDefs == null)
		{
		  throw new System.NullReferenceException("merged OS typed property definitions list is null");
		}

		if (existingDefs != null)
		{
		  if (newDefs != null)
		  {
			mergedDefs.Add(merge(existingDefs, newDefs));
		  }
		  else
		  {
			mergedDefs.Add(existingDefs);
		  }
		}
		else
		{
		  if (newDefs != null)
		  {
			mergedDefs.Add(newDefs);
		  }
		}
	  }

	  /// <summary>
	  /// Both groups must carry the same OS type or both be untyped. A mismatch throws rather than
	  /// mixing properties of different OS types.
	  /// </summary>
	  private OSTypedPropertyDefinitions merge(OSTypedPropertyDefinitions existingDefs, OSTypedPropertyDefinitions newDefs)
	  {
		if (existingDefs == null)
		{
		  throw new System.NullReferenceException("OS typed existing property definitions is null");
		}

		if (newDefs == null)
		{
		  throw new System.NullReferenceException("OS typed new property definitions is null");
		}

		// Validate that merging is valid by failing if:
		//
		// 1. Existing OSTyped property definitions has an OSType but the new OSTyped property definitions does not; we do
		//    not expect a null OSType in the new OSTyped property definitions, and it could be a bug if it happens
		// 2. Existing OSTyped property definitions does not have an OSType but the new OSTyped property definitions does;
		//    this is nonsense because different untyped property definitions cannot be merged with typed property
		//    definitions
		// 3. The OSType of the existing OSTyped property definitions does not match the new OSTyped property definitions -
		//    property definitions from two different OSTypes cannot be merged
		if (existingDefs.getOsType() != null)
		{
		  if (!(existingDefs.getOsType().Equals(newDefs.getOsType())))
		  {
			throw new System.ArgumentException("OS type [" + newDefs.getOsType() + "] for new property definitions does not match OS type [" + existingDefs.getOsType() + "] for existing property definitions");
		  }
		}
		else
		{
		  if (newDefs.getOsType() != null)
		  {
			throw new System.ArgumentException("cannot merge [" + newDefs.getOsType() + "] typed new property definitions with untyped existing property definitions");
		  }
		}

		OSTypedPropertyDefinitions mergedDefs = new OSTypedPropertyDefinitions();
		// Taking the type from newDefs is equivalent to taking it from existingDefs, since the
		// checks above require them to match.
		mergedDefs.setOsType(newDefs.getOsType());
		mergedDefs.setPropertyDefinitions(merge(existingDefs.getPropertyDefinitions(), newDefs.getPropertyDefinitions()));
		return mergedDefs;
	  }
	}

}
