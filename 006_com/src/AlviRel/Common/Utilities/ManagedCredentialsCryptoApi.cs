using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using AlviRel.Log;
using Microsoft.Win32.SafeHandles;

namespace AlviRel.Common.Utilities
{
    internal static class ManagedCredentialsCryptoApi 
    {
        public const string ControllerAccountNameKey = "alvirel-controller-account-name";
        public const string ControllerAccountPasswordKey = "alvirel-controller-account-key";
        public const string ProxyAccountNameKey = "alvirel-proxy-username";
        public const string ProxyAccountPasswordKey = "alvirel-proxy-password";
        public const string ProxyAccountDomainKey = "alvirel-proxy-domain";
        
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.ManagedCredentialsCrypto");

        /// <summary>
        ///     The CredRead function reads a credential from the user's credential set.
        ///     The credential set used is the one associated with the logon session of the current token.
        ///     The token must not have the user's SID disabled.
        /// </summary>
        /// <param name="target">
        ///     Pointer to a null-terminated string that specifies the name of the credential to read.
        /// </param>
        /// <param name="type">
        ///     CredentialType
        ///     The type of the credential to read.
        ///     This member must be one of the CredentialType enumeration values.
        ///     Type must be one of the CRED_TYPE types defined in Wincred.h.
        ///     CRED_TYPE_DOMAIN_EXTENDED supports names of the form
        ///     DomainName\ServerName\TargetName.
        /// </param>
        /// <param name="reservedFlag">
        ///     Reserved. Must be zero.
        /// </param>
        /// <param name="credentialPtr">
        ///     [PtrToStructure] Pointer to a NativeCredential structure that receives the credential
        ///     information. Use the CredFree function to free the returned buffer.
        /// </param>
        /// <returns>
        ///     If the function succeeds, the function returns TRUE.
        ///     If the function fails, the function returns FALSE. Call GetLastError to see the error code.
        ///     If the requested credential does not exist, GetLastError returns ERROR_NOT_FOUND.
        /// </returns>
        [DllImport("Advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, CredentialType type, int reservedFlag, out IntPtr credentialPtr);

        /// <summary>
        ///     The CredWrite function creates a new credential or modifies an existing credential in the stored user credentials.
        /// </summary>
        /// <param name="userCredential">Contains the credential to create.</param>
        /// <param name="flags">Must be 0.</param>
        /// <returns>
        ///     If the function succeeds, the function returns TRUE.
        ///     If the function fails, the function returns FALSE. Call GetLastError to see the error code.
        /// </returns>
        [DllImport("Advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite([In] ref NativeCredential userCredential, [In] uint flags);

        /// <summary>
        ///     The CredFree function frees a buffer returned by any of the credentials management functions.
        /// </summary>
        /// <param name="cred">A pointer to a buffer returned by any of the credential management functions. The pointer can be NULL.</param>
        /// <returns>
        ///     This function does not return a value.
        /// </returns>
        [DllImport("Advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        private static extern bool CredFree([In] IntPtr cred);

        /// <summary>
        /// Returns null when the credential is absent; any failure, including marshalling, is
        /// wrapped in a generic exception.
        /// </summary>
        public static string ReadCredential(string credentialName)
        {
            try
            {
                string readValue = null;
                if (CredRead(credentialName, CredentialType.Generic, 0, out var nCredPtr))
                {
                    // The handle frees the CredRead buffer with CredFree even if marshalling
                    // throws.
                    using var critCred = new CriticalCredentialHandle(nCredPtr);
                    var cred = critCred.GetCredential();
                    if (cred.CredentialBlob != IntPtr.Zero)
                    {
                        readValue = Marshal.PtrToStringUni(cred.CredentialBlob,
                            (int)cred.CredentialBlobSize / 2);
                    }
                }

                if (readValue != null)
                {
                    Log.Info($"Reading credential {credentialName}. Read success.");
                }
                else
                {
                    Log.Info($"Reading credential {credentialName}. Credential not found.");
                }

                return readValue;
            }
            catch (Exception e)
            {
                throw new Exception("Credentials Read Failed.", e);
            }
        }

        /// <summary>
        /// Empty or null arguments leave any stored value unchanged rather than clearing it.
        /// </summary>
        public static void SaveCredentials(string controllerAccountName, string controllerAccountPassword, string proxyUserName, string proxyPassword, string proxyDomain)
        {
            if (!String.IsNullOrEmpty(controllerAccountName))
            {
                WriteCredential(ControllerAccountNameKey, controllerAccountName);
            }

            if (!String.IsNullOrEmpty(controllerAccountPassword))
            {
                WriteCredential(ControllerAccountPasswordKey, controllerAccountPassword);
            }

            if (!String.IsNullOrEmpty(proxyUserName))
            {
                WriteCredential(ProxyAccountNameKey, proxyUserName);
            }

            if (!String.IsNullOrEmpty(proxyPassword))
            {
                WriteCredential(ProxyAccountPasswordKey, proxyPassword);
            }

            if (!String.IsNullOrEmpty(proxyDomain))
            {
                WriteCredential(ProxyAccountDomainKey, proxyDomain);
            }
        }

        public static bool WriteCredential(string credentialName, string secret)
        {
            try
            {
                // The byte count comes from the same UTF-16 encoding used for the blob, so the
                // size excludes the terminator that StringToCoTaskMemUni adds.
                var passwordBytes = Encoding.Unicode.GetBytes(secret);
                var nativeCredential = new NativeCredential();

                try
                {
                    nativeCredential.Type = CredentialType.Generic;
                    nativeCredential.TargetName = Marshal.StringToCoTaskMemUni(credentialName);
                    nativeCredential.CredentialBlobSize = (UInt32)passwordBytes.Length;
                    nativeCredential.CredentialBlob = Marshal.StringToCoTaskMemUni(secret);
                    // Enterprise persistence keeps the credential beyond the logon session and
                    // applies to the current user only.
                    nativeCredential.Persist = (UInt32)Persistence.Enterprise;

                    var result = CredWrite(ref nativeCredential, (UInt32)0);

                    if (result)
                        return true;
                
                    // GetLastWin32Error must be read right after CredWrite, before other interop
                    // calls overwrite it.
                    throw new Exception("Credentials Write Failed. ", new Win32Exception(Marshal.GetLastWin32Error()));
                }
                finally
                {
                    // Both buffers are freed whether or not the write succeeded.
                    Marshal.FreeCoTaskMem(nativeCredential.TargetName);
                    Marshal.FreeCoTaskMem(nativeCredential.CredentialBlob);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Credentials Write Failed.", e);
            }
        }

        private sealed class CriticalCredentialHandle : CriticalHandleZeroOrMinusOneIsInvalid
        {
            internal CriticalCredentialHandle(IntPtr preexistingHandle)
            {
                // A zero pointer leaves the handle invalid, so GetCredential throws and release is
                // skipped.
                SetHandle(preexistingHandle);
            }

            public NativeCredential GetCredential()
            {
                return !IsInvalid
                    ? (NativeCredential)Marshal.PtrToStructure(handle, typeof(NativeCredential))
                    : throw new InvalidOperationException("Invalid CriticalHandle!");
            }

            protected override bool ReleaseHandle()
            {
                if (IsInvalid)
                {
                    return false;
                }

                CredFree(handle);
                // Marked invalid after freeing so a second release cannot free the buffer again.
                SetHandleAsInvalid();
                return true;
            }
        }

        private enum CredentialType
        {
            Generic = 1,
        }

        /// <summary>
        /// Field order and sizes must match the native CREDENTIALW layout for PtrToStructure and
        /// CredWrite.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NativeCredential
        {
            public UInt32 Flags;
            public CredentialType Type;
            public IntPtr TargetName;
            public IntPtr Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public UInt32 CredentialBlobSize;
            public IntPtr CredentialBlob;
            public UInt32 Persist;
            public UInt32 AttributeCount;
            public IntPtr Attributes;
            public IntPtr TargetAlias;
            public IntPtr UserName;
        }

        private enum Persistence
        {
            Session = 1,
            LocalMachine = 2,
            Enterprise = 3,
        }
    }
}
