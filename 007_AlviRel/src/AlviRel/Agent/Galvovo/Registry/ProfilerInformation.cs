/*
 * Describes a profiler registration at one of two scopes: global scope, which carries environment
 * registry keys, or Windows-service scope, which carries services keyed by name. Both public
 * constructors chain to a private one that creates the collections and fixes the scope, then add
 * their first item. Later additions skip duplicates. A repeated environment key is ignored, and a
 * service whose name is already present has its registry keys merged into the stored instance
 * rather than replacing it.
 */
namespace AlviRel.Agent.Galvovo.Registry
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class ProfilerInformation
    {
        private const string DefaultEmptyString = "";

        private readonly IDictionary<string, ModifiedWindowsService> windowsServiceNameToModifiedWindowsServiceDictionary;

        private readonly List<string> coreProfileEnvironmentRegistryKeys;

        /// <summary>
        /// Rejects a null or empty key with ArgumentException, after the chained constructor has
        /// already built the empty collections.
        /// </summary>
        public ProfilerInformation(string profilerGuidOrProgId, string coreProfileEnvironmentRegistryKey)
            : this(profilerGuidOrProgId, ProfilerScope.Global)
        {
            if (string.IsNullOrEmpty(coreProfileEnvironmentRegistryKey))
            {
                throw new ArgumentException("The cor_Profile environment registry key cannot be null or empty.");
            }

            this.coreProfileEnvironmentRegistryKeys.Add(coreProfileEnvironmentRegistryKey);
        }

        public ProfilerInformation(string profilerGuidOrProgId, ModifiedWindowsService modifiedWindowsService)
            : this(profilerGuidOrProgId, ProfilerScope.WindowsService)
        {
            if (modifiedWindowsService == null)
            {
                throw new ArgumentException("The modified windows service details cannot be null or empty.");
            }

            // Keyed by Name with the default string comparer, so lookups and merges are
            // case-sensitive.
            this.windowsServiceNameToModifiedWindowsServiceDictionary.Add(modifiedWindowsService.Name, modifiedWindowsService);
        }

        private ProfilerInformation(string profilerGuidOrProgId, ProfilerScope profilerScope)
        {
            this.windowsServiceNameToModifiedWindowsServiceDictionary = new Dictionary<string, ModifiedWindowsService>();
            this.coreProfileEnvironmentRegistryKeys = new List<string>();

            this.ProfilerGuidOrProgId = profilerGuidOrProgId;
            this.ProfilerScope = profilerScope;
        }

        public string ProfilerGuidOrProgId { get; private set; }

        public ProfilerScope ProfilerScope { get; private set; }

        public ReadOnlyCollection<string> CoreProfileEnvironmentRegistryKeys
        {
            // AsReadOnly wraps the live list, so keys added later show through this view.
            get { return this.coreProfileEnvironmentRegistryKeys.AsReadOnly(); }
        }

        public ReadOnlyCollection<ModifiedWindowsService> ModifiedWindowsServices
        {
            get 
            {
                // Copies the values into a new list, so the returned collection is a snapshot that
                // later additions do not change.
                List<ModifiedWindowsService> list = new List<ModifiedWindowsService>(this.windowsServiceNameToModifiedWindowsServiceDictionary.Values);
                return list.AsReadOnly();
            }
        }

        public void AddCoreProfileEnvironmentRegistryKey(string coreProfileEnvironmentRegistryKey)
        {
            if (!string.IsNullOrEmpty(coreProfileEnvironmentRegistryKey) && !this.coreProfileEnvironmentRegistryKeys.Contains(coreProfileEnvironmentRegistryKey))
            {
                this.coreProfileEnvironmentRegistryKeys.Add(coreProfileEnvironmentRegistryKey);
            }
        }

        public ModifiedWindowsService GetModifiedWindowsService(string windowsServiceName)
        {
            // Returns null when no service has that name, and TryGetValue throws
            // ArgumentNullException for a null name.
            ModifiedWindowsService returnValue;
            this.windowsServiceNameToModifiedWindowsServiceDictionary.TryGetValue(windowsServiceName, out returnValue);
            return returnValue;
        }

        public void AddModifiedWindowsService(ModifiedWindowsService modifiedWindowsService)
        {
            if (modifiedWindowsService != null)
            {
                ModifiedWindowsService originalModifiedWindowsService;
                // For example, adding a service named S with key K2 when S already holds K1 leaves
                // the stored S with K1 and K2. The passed instance is discarded and its display
                // name is not used.
                if (this.windowsServiceNameToModifiedWindowsServiceDictionary.TryGetValue(modifiedWindowsService.Name, out originalModifiedWindowsService))
                {
                    // update the current service with the new registry keys
                    foreach (string registryKey in modifiedWindowsService.RegistryKeys)
                    {
                        originalModifiedWindowsService.AddRegistryKey(registryKey);
                    }
                }
                else
                {
                    // just add the new modified windows service.
                    this.windowsServiceNameToModifiedWindowsServiceDictionary.Add(modifiedWindowsService.Name, modifiedWindowsService);
                }
            }
        }
    }
}
