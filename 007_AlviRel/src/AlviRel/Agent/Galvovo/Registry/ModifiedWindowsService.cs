/*
 * Holds one Windows service's name, display name and a duplicate-free list of registry keys. The
 * constructor seeds the list with one key, AddRegistryKey appends more, and callers read the keys
 * only through a read-only view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AlviRel.Agent.Galvovo.Registry
{
    public class ModifiedWindowsService
    {
        private const string DefaultDisplayName = "";

        private readonly List<string> registryKeys;

        /// <summary>
        /// Name is assigned before it is validated. A null or empty name throws ArgumentException,
        /// and a null key throws too, but an empty key is still stored here.
        /// </summary>
        public ModifiedWindowsService(string name, string registryKey, string displayName = DefaultDisplayName)
        {
            registryKeys = new List<string>();
            this.Name = name;

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Windows Service name must be set.");
            }

            if (registryKey == null)
            {
                throw new ArgumentException("Windows Service registry key must be set.");
            }
            else
            {
                this.registryKeys.Add(registryKey);
            }

            this.DisplayName = displayName;
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public ReadOnlyCollection<string> RegistryKeys
        {
            get { return registryKeys.AsReadOnly(); }
        }

        public void AddRegistryKey(string registryKey)
        {
            if (!String.IsNullOrEmpty(registryKey) && !this.RegistryKeys.Contains(registryKey))
            {
                this.registryKeys.Add(registryKey);
            }
        }
    }
}
