/*
 * Root of the persistent DTOs, holding a numeric id and an int version. Static helpers collect ids
 * from arrays or collections, find an object by id, and fold several values into one hash code.
 * Equality compares id and version only. setId ties the two fields together by clearing the
 * version whenever the id is set back to 0.
 */
namespace com.alvirel.ee.controller.api.dto
{


using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;
using System;
using System.Collections.Generic;

[Serializable]
public abstract class APersistentObject : RalbevelSerializable
{
    private new const long serialVersionUID = 1L;


    private long id;
    private int version;


    public APersistentObject()
    {
    }


    public virtual long getId()
    {
        return id;
    }

    public virtual void setId(long id)
    {
        this.id = id;
        // An id of 0 also resets version; for example, id 42 with version 3 followed by setId(0)
        // leaves id 0 and version 0.
        if (id == 0)
            setVersion(0);
    }

    public virtual int getVersion()
    {
        return version;
    }

    public virtual void setVersion(int version)
    {
        this.version = version;
    }

    /// <summary>
    /// A null array gives an empty result; otherwise the array is wrapped as a list and handed to
    /// the collection overload.
    /// </summary>
    public static long[] getIds(params APersistentObject[] objects)
    {
        if (objects == null)
            return new long[0];
        return getIds(CollectionHelper.asList(objects));
    }

    public static long[] getIds<T1>(ICollection<T1> objects) where T1 : APersistentObject
    {
        if (objects == null)
            return new long[0];
        long[] ids = new long[PersistentObjectHelper.size(objects)];
        int i = 0;
        // Ids land in the result in the collection's iteration order.
        foreach (T1 val in objects)
        {
            APersistentObject o = (APersistentObject)val;
            ids[i++] = o.getId();
        }
        return ids;
    }

    /// <summary>
    /// Linear search that returns the first object with that id, or null when the array is null or
    /// nothing matches.
    /// </summary>
    public static T getObject<T>(long id, params T[] objects) where T : APersistentObject
    {
        if (objects == null)
            return null;
        foreach (var o in objects)
            if (o.getId() == id)
                return o;
        return null;
    }

    /// <summary>
    /// Starts at 17 and folds in each non-null argument as 37 * result + hash, skipping nulls. With
    /// int arguments 1, null, 2 it gives 37*17+1 = 630, then 37*630+2 = 23312. Large results wrap
    /// around in the default unchecked context.
    /// </summary>
    public static int calculateHashCode(params object[] hashCodeArgs)
    {
        int result = 17;
        foreach (object arg in hashCodeArgs)
            if (arg != null)
                result = 37 * result + arg.GetHashCode();
        return result;
    }

    /// <summary>
    /// Unlike getIds, neither getIdSet overload checks its argument, so passing null throws
    /// NullReferenceException.
    /// </summary>
    public static ADHashSet<long?> getIdSet(ICollection<APersistentObject> objects)
    {
        var idSet = new ADHashSet<long?>(objects.Count);
        foreach (var o in objects)
            idSet.add(o.getId());
        return idSet;
    }

    public static ADHashSet<long?> getIdSet(params APersistentObject[] objects)
    {
        var idSet = new ADHashSet<long?>(objects.Length);
        for (int i = 0; i < objects.Length; i++)
            idSet.add(objects[i].getId());
        return idSet;
    }

    /// <summary>
    /// Keeps array order and lists an id once for each occurrence.
    /// </summary>
    public static IList<long?> getIdList(params APersistentObject[] objects)
    {
        List<long?> objectIds = new List<long?>(objects.Length);
        for (int i = 0; i < objects.Length; i++)
            objectIds.Add(objects[i].getId());
        return objectIds;
    }

    protected internal static T[] getCopies<T>(Type clazz, params T[] objects) where T : APersistentObject
    {
        return PersistentObjectHelper.getObjectCopies(clazz, objects);
    }

    public virtual APersistentObject copy()
    {
        return PersistentObjectHelper.copyPersistentObject();
    }

    /// <summary>
    /// Throws for any type that does not override it, so a subclass that must supply a flow item
    /// identifier has to provide its own.
    /// </summary>
    public virtual TransactionFlowItemIdentifier constructTransactionFlowItemIdentifier()
    {
        throw new System.ArgumentException("Invalid type " + ReflectionUtilityCommon.getClassSimpleName(GetType()) + " specified to get flow item identifier");
    }

    public override string ToString()
    {
        // Produces text such as "id=42 , version=3".
        return string.Format("id={0} , version={1:D}", id, version);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is APersistentObject))
            return false;
        APersistentObject original = (APersistentObject)obj;
        return id == original.id && version == original.version;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
}
