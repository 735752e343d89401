/*
 * Base for named configuration objects. It adds a name and a name-uniqueness flag to the id and
 * version kept by APersistentObject, and supplies static helpers that pull names out of an array
 * or find an element by name. Equality first applies the base check on id and version, then
 * compares names.
 */
namespace com.alvirel.ee.controller.api.dto
{


    using System;

    [Serializable]
public abstract class AConfigObject : APersistentObject
{
    private new const long serialVersionUID = 1L;

    private string name;
    /// <summary>
    /// Starts true, so a new object counts as name-unique until setNameUnique(false) is called.
    /// </summary>
    private bool nameUnique = true;

    protected AConfigObject()
    {
    }

    public virtual string getName()
    {
        return name;
    }

    public virtual void setName(string name)
    {
        this.name = name;
    }

    public virtual void setNameUnique(bool nameUnique)
    {
        this.nameUnique = nameUnique;
    }

    public virtual bool isNameUnique()
    {
        return nameUnique;
    }

    /// <summary>
    /// Copies only the name into the target, leaving id, version and nameUnique on dto as they
    /// were.
    /// </summary>
    public virtual void deepCopy(AConfigObject dto)
    {
        dto.setName(name);
    }

    public override string ToString()
    {
        return "AConfigObject ( " + base.ToString() + "    id = " + getId() + "    name = " + name + "    nameUnique = " + nameUnique + "     )";
    }

    /// <summary>
    /// Returns names in array order; a null element throws NullReferenceException.
    /// </summary>
    public static string[] getNames(AConfigObject[] objects)
    {
        var names = new string[objects.Length];
        var i = 0;
        foreach (var o in objects)
            names[i++] = o.getName();
        return names;
    }

    /// <summary>
    /// Returns the first element whose name matches by string Equals, or null when none does; a
    /// null name throws because Equals is called on it.
    /// </summary>
    public static T getByName<T>(T[] objects, string name) where T : AConfigObject
    {
        foreach (var o in objects)
            if (name.Equals(o.getName()))
                return o;
        return null;
    }

    /// <summary>
    /// Equal only when id, version and name all match; two null names count as a match, and
    /// nameUnique is not compared.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is AConfigObject))
            return false;
        var cfg = (AConfigObject)obj;

        if (!base.Equals(cfg))
            return false;

        if (name != null)
            return name.Equals(cfg.name);
        return cfg.name == null;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
}
