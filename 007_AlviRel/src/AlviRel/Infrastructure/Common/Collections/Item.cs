/*
 * Base class for items that have a name. The protected constructor rejects a null or empty name,
 * while the public parameterless constructor, which XmlSerializer needs, sets DefaultName without
 * that check.
 */
using System;
using System.Xml.Serialization;
using AlviRel.Properties;

#pragma warning disable 659 ,661

namespace AlviRel.Infrastructure.Common.Collections
{
    public abstract class Item : IItem
    {
        protected const string DefaultName = ""; 

        protected Item(string name)
        {
            Name = name;

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(Resources.Item_NameNotFound);
            }
        }

        public Item()
        {
            Name = DefaultName;
        }


        [XmlAttribute("name")]
        public string Name { get; set; }

    }
}
