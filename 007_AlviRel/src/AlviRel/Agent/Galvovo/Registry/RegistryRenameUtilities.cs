namespace AlviRel.Agent.Galvovo.Registry
{
    using Microsoft.Win32;
    using System;

    public static class RegistryRenameUtilities
    {
        public static void BackupSubKey(RegistryKey parentKey, string subKeyName, String newKeyExtension)
        {
            // The backup name is the subkey name plus the extension, e.g. "Svc" with ".bak" gives
            // "Svc.bak".
            RenameSubKey(parentKey, subKeyName, string.Format("{0}{1}", subKeyName, newKeyExtension));
        }

        public static void BackupRegistryValue(RegistryKey registryKey, string valueName, String newKeyExtension)
        {
            // The value is written to the same key under the new name before the original is
            // removed, so the data exists under one of the two names at every point.
            RenameRegistryValue(registryKey, registryKey, valueName, string.Format("{0}{1}", valueName, newKeyExtension));
            // With false, a missing value is ignored rather than throwing.
            registryKey.DeleteValue(valueName, false);
        }

        /// <summary>
        /// Only renames where the subKeyName exists.
        /// </summary>
        /// <param name="parentKey">it is required that the user has the rights necessary to rename the sub key.</param>
        public static void RenameSubKey(RegistryKey parentKey,
                                 string subKeyName,
                                 string newSubKeyName)
        {
            // The original tree is deleted only after a successful copy, so a missing subkey
            // changes nothing.
            if (CopyKey(parentKey, subKeyName, newSubKeyName))
            {
                parentKey.DeleteSubKeyTree(subKeyName);
            }
        }

        /// <param name="sourceKey">The sourec registry key that the value exists in.</param>
        /// <param name="destinationKey">The key where you want to copy the value.</param>
        /// <param name="valueName">The name of the value to rename.</param>
        /// <param name="newValueName">if you are renaming the value this is set to the new name.</param>
        public static void RenameRegistryValue(RegistryKey sourceKey, RegistryKey destinationKey, string valueName, string newValueName = null)
        {
            // Null or empty newValueName keeps the original name, which is how RecurseCopyKey
            // copies values unchanged.
            var subKeyNewValueName = String.IsNullOrEmpty(newValueName) ? valueName : newValueName;
            var value = sourceKey.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            // GetValue returns null for a missing value, so nothing is written in that case.
            if (value != null)
            {
                // The original kind is kept, so types like ExpandString or MultiString are not
                // changed into a plain string.
                var valueKind = sourceKey.GetValueKind(valueName);
                destinationKey.SetValue(subKeyNewValueName, value, valueKind);
            }
        }

        private static bool CopyKey(RegistryKey parentKey, string oldKeyName, string newKeyName)
        {
            //Create new key
            bool originalKeyExisted = false;
            // OpenSubKey opens read-only, which is enough for reading the source tree.
            using (RegistryKey destinationKey = parentKey.OpenSubKey(oldKeyName))
            {
                if (destinationKey != null)
                {
                    originalKeyExisted = true;
                    // CreateSubKey opens an existing key too, so copying into a name that already
                    // exists merges into it and overwrites values with the same names.
                    using (RegistryKey currentKey = parentKey.CreateSubKey(newKeyName))
                    {
                        RecurseCopyKey(destinationKey, currentKey);
                    }
                }
            }

            return originalKeyExisted;
        }

        private static void RecurseCopyKey(
            RegistryKey sourceKey, RegistryKey destinationKey)
        {
            //copy all the values
            foreach (string valueName in sourceKey.GetValueNames())
            {
                RenameRegistryValue(sourceKey, destinationKey, valueName);
            }

            //copy all the sub keys by recursing
            foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames())
            {
                using (RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName))
                {
                    // Destination subkeys are created before recursing, so empty subkeys are
                    // copied as well.
                    using (RegistryKey destSubKey = destinationKey.CreateSubKey(sourceSubKeyName))
                    {
                        RecurseCopyKey(sourceSubKey, destSubKey);
                    }
                }
            }
        }
    }
}
