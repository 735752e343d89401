/*
 * Keeps an ordered list of items together with a lookup from each item's Name to the item. Every
 * method that adds or removes an item updates both collections, so the two always hold the same
 * items. Names must be unique, because a duplicate name throws from Dictionary.Add.
 * Add(IEnumerable<T>) does not stop on a failure: it replaces items, warns and records errors one
 * item at a time, and returns the outcome in an ExtendedOperationResult. Exceptions caught there
 * are written to the shared Logger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;

namespace AlviRel.Infrastructure.Common.Collections
{
    public class NameSearchableItemList<T> : IList<T> where T : Item
    {

        #region Constants
        /// <summary>
        /// Used as the starting capacity of both the list and the dictionary when no capacity is
        /// given; the InitialCapacities enum repeats the same value.
        /// </summary>
        private const int DefaultCapacity = 4;

        public enum InitialCapacities
        {
            Four = DefaultCapacity
        }
        #endregion

        #region Logger
        [NonSerialized] private static Logger _logger;

        /// <summary>
        /// Created on first access and kept in a static field, so one logger serves every list with
        /// the same T. Only Add(IEnumerable&lt;T&gt;) uses it, to record caught exceptions.
        /// </summary>
        private static Logger Logger
        {
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "CommandLineConfiguration")); }
        }
        #endregion

        #region Variables

        /// <summary>
        /// Holds the insertion order and backs index access, Count, enumeration and Sort.
        /// </summary>
        private readonly List<T> items;
        /// <summary>
        /// Keyed by each item's Name as it was when the item was stored, so a name must not change
        /// while its item is in the list if name lookups are to find it.
        /// </summary>
        private readonly Dictionary<string, T> itemNameToItemDictionary;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an empty list with the given initial capacity (4 items by default); elements can be added by calling Add.
        /// </summary>
        /// <param name="capacity">The initial number of elements in the list.</param>
        /// <see cref="List{T}.List(int)"/>
        public NameSearchableItemList(int capacity = DefaultCapacity)
        {
            itemNameToItemDictionary = new Dictionary<string, T>(capacity);
            items = new List<T>(capacity);
        }

        /// <summary>
        /// Initializes a NameSearchableItemList that contains elements copied from the specified collection.
        /// </summary>
        /// <param name="items">The collection whose elements are copied.</param>
        /// <see cref="List{T}.List(System.Collections.Generic.IEnumerable{T})"/>
        public NameSearchableItemList(IEnumerable<T> items)
        {
            // A null source gives an empty list instead of an exception.
            if (items == null)
            {
                this.items = new List<T>();
                itemNameToItemDictionary = new Dictionary<string, T>();
            }
            else
            {
                this.items = new List<T>();
                itemNameToItemDictionary = new Dictionary<string, T>();
                foreach (T item in items)
                {
                    this.items.Add(item);
                    // A repeated name makes Dictionary.Add throw, so construction fails. A null
                    // element fails when item.Name is read.
                    itemNameToItemDictionary.Add(item.Name, item);
                }
            }
        }

        #endregion

        #region Public Methods

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return items[index]; }
            // items[index] is read before anything changes, so an out-of-range index throws with
            // both collections untouched.
            set
            {
                itemNameToItemDictionary.Remove(items[index].Name);
                items[index] = value;
                // The entry under the new item's name is overwritten. The replaced item's name
                // entry is removed first.
                itemNameToItemDictionary[value.Name] = value;
            }
        }

        /// <summary>
        /// The dictionary is updated first, so a duplicate name throws before the list changes and
        /// the two collections stay in step.
        /// </summary>
        public void Add(T item)
        {
            itemNameToItemDictionary.Add(item.Name, item);
            items.Add(item);
        }

        /// <summary>
        /// Handles each item as follows: the same instance already stored under its name gives a
        /// warning; a different item with that name is removed and the new one is appended at the
        /// end; a new name is appended. For example, with [a named x], adding [a, b named x, c
        /// named y] gives one warning and leaves [b, c]. A null collection returns a result built
        /// with a not-found message.
        /// </summary>
        public ExtendedOperationResult Add(IEnumerable<T> items)
        {
            ExtendedOperationResult extendedOperationResult;
            if (items == null)
            {
                extendedOperationResult = new ExtendedOperationResult(Resources.NameSearchableItemList_AddItemsNotFound);
            }
            else
            {
                extendedOperationResult = new ExtendedOperationResult();
                foreach (T item in items)
                {
                    try
                    {
                        if (itemNameToItemDictionary.ContainsKey(item.Name))
                        {
                            if (itemNameToItemDictionary[item.Name] == item)
                            {
                                extendedOperationResult.AddWarning(string.Format(Resources.NameSearchableItemList_ItemAlreadyExistsInList, item.Name));
                            }
                            else
                            {
                                RemoveItemWithItemName(item.Name);
                                Add(item);
                            }
                        }
                        else
                        {
                            Add(item);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                        extendedOperationResult.AddError(e.Message);
                    }
                }
            }

            return extendedOperationResult;
        }

        public void Clear()
        {
            items.Clear();
            itemNameToItemDictionary.Clear();
        }

        /// <summary>
        /// Searches the list linearly with the default equality of T; it does not look up by name,
        /// which is what ContainsItemWithItemName does.
        /// </summary>
        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public bool ContainsItemWithItemName(string name)
        {
            return itemNameToItemDictionary.ContainsKey(name);
        }

        /// <summary>
        /// Throws KeyNotFoundException when no item has this name, so check
        /// ContainsItemWithItemName first when the name may be absent.
        /// </summary>
        public T GetItemWithItemName(string itemName)
        {
            return itemNameToItemDictionary[itemName];
        }

        /// <summary>
        /// Returns false only when this exact instance is already stored under its name, and then
        /// nothing changes. Otherwise it returns true: either after adding an item with a new name,
        /// or after removing a different item with the same name and appending this one at the end.
        /// A null item throws ArgumentNullException.
        /// </summary>
        public bool AddOrUpdatedItem(T item)
        {
            bool itemExistedAlready = true;
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (ContainsItemWithItemName(item.Name))
            {
                T existingItem = itemNameToItemDictionary[item.Name];
                if (existingItem == item)
                {
                    itemExistedAlready = false;
                }
                else
                {
                    itemExistedAlready = Remove(existingItem);
                    Add(item);
                }
            }
            else
            {
                Add(item);
            }
            return itemExistedAlready;
        }

        /// <summary>
        /// Reorders only the list; the dictionary is keyed by name, so it is unaffected. Without a
        /// comparer, List.Sort throws InvalidOperationException if T has no default comparison.
        /// </summary>
        public void Sort()
        {
            items.Sort();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            bool isNameRemoved = items.Remove(item);
            bool isItemRemoved = isNameRemoved && itemNameToItemDictionary.Remove(item.Name);
            // The dictionary entry is removed only when the item was removed from the list; the
            // result is true only if both removals succeed.
            return isNameRemoved && isItemRemoved;
        }

        /// <summary>
        /// Stops at the first step that fails: it returns false when the name is unknown or either
        /// removal fails, and true only when the item has left both collections.
        /// </summary>
        public bool RemoveItemWithItemName(string name)
        {
            T item;
            return (itemNameToItemDictionary.TryGetValue(name, out item)) && items.Remove(item) && itemNameToItemDictionary.Remove(item.Name);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            // A name already present makes this throw; the list insert is then undone.
            try
            {
                itemNameToItemDictionary.Add(item.Name, item);
            }
            catch
            {
                items.RemoveAt(index);
                throw;
            }
        }

        public void RemoveAt(int index)
        {
            // The item is read first, so an out-of-range index throws before the dictionary is
            // touched.
            Item item = items[index];
            itemNameToItemDictionary.Remove(item.Name);
            items.RemoveAt(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Reached through ICollection&lt;T&gt; references; it uses the same dictionary-first order
        /// as Add(T).
        /// </summary>
        void ICollection<T>.Add(T item)
        {
            itemNameToItemDictionary.Add(item.Name, item);
            items.Add(item);
        }
        #endregion
    }
}
