/*
 * Builds a validator for HTTPS server certificates that trusts a caller-supplied set of
 * certificates, loaded from one file or from every file under a directory. FromCertificateFile and
 * FromCertificateDirectory load the set through SafeLoadCertificate. SafeLoadCertificate tries the
 * PEM reader UnsafeImportPemCertificates first and then X509Certificate2Collection.Import, and any
 * failure yields the shared InvalidProvider. A valid instance exposes ValidateCertificate both as
 * a RemoteCertificateValidationCallback and as a Func. The check passes only when the SSL policy
 * errors are acceptable, the chain builds with the trusted set as extra store, and a chain element
 * shares a public key with a trusted certificate. The static constructor fixes the key storage
 * flag used by every import before any of this runs.
 */
using AlviRel.Log;
using AlviRel.Utils.Logger;
using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace AlviRel.Controller_api.Communication.Http
{
    internal class ServerCertificateValidationProvider
    {
        private static readonly LazyLogger Log = new LazyLogger(DotNetLogContext.REST + nameof(ServerCertificateValidationProvider));

        /// <summary>
        /// Shared result for every failure path: IsValid is false and both delegates are null, so
        /// callers must test IsValid before using either delegate.
        /// </summary>
        private static readonly ServerCertificateValidationProvider InvalidProvider = new ServerCertificateValidationProvider(null);

        // This flag specifies where the certificate should be loaded:
        // EphemeralKeySet - will be stored only in memory and never written to disk
        // DefaultKeySet - it also avoids any PFX file key persistence but public keys are kept over the usages
        private static readonly bool IsSupported;
        /// <summary>
        /// Passed as the storage flag to every Import call in this class, both for decoded PEM
        /// blocks and for whole files.
        /// </summary>
        private static readonly X509KeyStorageFlags EphemeralKeySetFlag;

        // Supported runtimes and controllers versions should follow .Net Runtime Ssl/Tls features support matrix
        // More info on remote server certificate chain building and validation will be available here - https://github.com/dotnet/runtime/issues/37992
        static ServerCertificateValidationProvider()
        {
            // Checks whether the runtime's X509KeyStorageFlags enum defines the tested value. Only
            // then is EphemeralKeySet chosen and IsSupported set, and both factory methods refuse
            // to load anything when it is not.
            if (Enum.IsDefined(typeof(X509KeyStorageFlags), 0x20))
            {
                IsSupported = true;
                EphemeralKeySetFlag = X509KeyStorageFlags.EphemeralKeySet;
                Log.Debug("Using Custom Trusted Certificates is safe on the current system");
            }
            else
            {
                IsSupported = false;
                EphemeralKeySetFlag = X509KeyStorageFlags.DefaultKeySet;
                Log.Warn("Using Custom Trusted Certificates is unsafe on the current system. Safe use is supported on .Net Core 2.0 or higher, .Net Framework 4.7.2 or higher or .Net Standard 2.1 or higher. Please consider upgrading .Net Runtime to a higher version. Alternatively please add the certificate to the local Trusted Root and disable this feature");
            }
        }

        private readonly X509Certificate2Collection _trustedCertificates;

        /// <summary>
        /// Private, so instances come only from the factories; a null collection is reserved for
        /// InvalidProvider and leaves every member empty.
        /// </summary>
        private ServerCertificateValidationProvider(X509Certificate2Collection trustedCertificates)
        {
            if (trustedCertificates == null)
            {
                IsValid = false;
                _trustedCertificates = null;

                ValidationCallback = null;
                ValidateCertificateFunc = null;

                return;
            }

            IsValid = true;
            _trustedCertificates = trustedCertificates;

            // The callback receives a plain X509Certificate, so it is wrapped in a new
            // X509Certificate2 before the shared validation runs; ValidateCertificateFunc skips
            // that wrap for callers that already hold an X509Certificate2.
            ValidationCallback = (sender, cert, chain, errors) =>
            {
                return ValidateCertificate(new X509Certificate2(cert), chain, errors);
            };
            ValidateCertificateFunc = ValidateCertificate;
        }

        public bool IsValid { get; }

        public RemoteCertificateValidationCallback ValidationCallback { get; }

        public Func<X509Certificate2, X509Chain, SslPolicyErrors, bool> ValidateCertificateFunc { get; }

        /// <summary>
        /// Returns a valid provider only when loading is supported, the path names an existing file
        /// and SafeLoadCertificate accepts it; every other case logs a warning and returns
        /// InvalidProvider.
        /// </summary>
        public static ServerCertificateValidationProvider FromCertificateFile(string certificateFile)
        {
            if (!IsSupported)
            {
                Log.Warn("Custom Server Certificate validation is not supported. Please check setup warnings for more details");
                return InvalidProvider;
            }

            if (string.IsNullOrEmpty(certificateFile) || !File.Exists(certificateFile))
            {
                var invalidFileOrNull = certificateFile ?? "null";

                Log.Warn($"Certificate file was not found in the path specified: [{invalidFileOrNull}]");

                return InvalidProvider;
            }

            var certCollection = new X509Certificate2Collection();

            if (!SafeLoadCertificate(certCollection, certificateFile))
            {
                Log.Warn($"Found invalid certificate in file: [{certificateFile}]");

                return InvalidProvider;
            }

            Log.Info($"Loaded certificate(s) from the file [{certificateFile}]");

            return new ServerCertificateValidationProvider(certCollection);
        }

        /// <summary>
        /// Loads every file under the directory, subfolders included, into one collection; a single
        /// rejected file makes the whole result InvalidProvider even if other files already loaded.
        /// </summary>
        public static ServerCertificateValidationProvider FromCertificateDirectory(string certificateDirectory)
        {
            if (!IsSupported)
            {
                Log.Warn("Custom Server Certificate validation is not supported. Please check setup warnings for more details");
                return InvalidProvider;
            }

            if (string.IsNullOrEmpty(certificateDirectory) || !Directory.Exists(certificateDirectory))
            {
                var invalidDirOrNull = certificateDirectory ?? "null";

                Log.Warn($"Certificate directory does not exist in the path specified: [{invalidDirOrNull}]");

                return InvalidProvider;
            }

            var certCollection = new X509Certificate2Collection();
            foreach (var certFile in Directory.GetFiles(certificateDirectory, "*", SearchOption.AllDirectories))
            {
                if (!SafeLoadCertificate(certCollection, certFile))
                {
                    Log.Warn($"A file contains invalid certificate(s): [{certFile}]");

                    return InvalidProvider;
                }

                Log.Info($"Certificate(s) are successfully loaded from the file [{certFile}]");
            }

            // Catches trees with no files and files that load without adding anything, such as a
            // PEM file whose header is never followed by an END line.
            if (certCollection.Count == 0)
            {
                Log.Warn($"No valid certificate found in the directory [{certificateDirectory}]");

                return InvalidProvider;
            }

            Log.Info($"All certificates are successfully loaded from the directory [{certificateDirectory}]");

            return new ServerCertificateValidationProvider(certCollection);
        }

        /// <summary>
        /// Returns true once the file has been imported by one of the two readers. When the PEM
        /// reader declines (oversized, empty or no header on the first line), Import is tried with
        /// no password and EphemeralKeySetFlag. An exception from the PEM reader returns false
        /// without that fallback. Certificates added before a failure stay in the collection, but
        /// both factories discard it when false comes back.
        /// </summary>
        private static bool SafeLoadCertificate(X509Certificate2Collection collection, string certFileName)
        {
            // We first need to try to load as Pem file because importing a Pem file transforms the collection contents
            try
            {
                if (UnsafeImportPemCertificates(collection, certFileName))
                {
                    Log.Trace($"All certificates are imported successfully from a PEM file [{certFileName}]");

                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Warn(e, $"Failed to import PEM certificate(s) from a certificate file [{certFileName}]");

                return false;
            }

            try
            {
                collection.Import(certFileName, null, EphemeralKeySetFlag);

                return true;
            }
            catch (Exception ex)
            {
                Log.Warn(ex, $"Failed to import certificate(s) from the file [{certFileName}]");

                return false;
            }
        }

        /// <summary>
        /// Returns false without touching the collection when the file exceeds 1 MiB, is empty, or
        /// its first line is not exactly the BEGIN CERTIFICATE header. Lines are compared exactly,
        /// so a header with extra spaces counts as missing.
        /// </summary>
        internal static bool UnsafeImportPemCertificates(X509Certificate2Collection collection, string certFile)
        {
            var pemFile = new FileInfo(certFile);

            if (pemFile.Length > 1024 * 1024) // is bigger than 1Mb
            {
                Log.Info($"Stop reading the certificate file [{certFile}] exceeding 1Mb of size");

                return false;
            }

            using (var reader = pemFile.OpenText())
            {
                if (reader.EndOfStream)
                {
                    Log.Trace($"Nothing to import from the certificate file [{certFile}]");

                    return false;
                }

                if (reader.ReadLine() != "-----BEGIN CERTIFICATE-----")
                {
                    Log.Trace($"Stop parsing the certificate file [{certFile}] with missing PEM header");

                    return false;
                }

                // Body lines are concatenated between markers, and each END line decodes the
                // buffered Base64 into one certificate and starts a fresh buffer. Later BEGIN
                // lines are skipped, so a file with two blocks imports two certificates. Text
                // after the last END line is never decoded.
                var builder = new System.Text.StringBuilder();
                while (!reader.EndOfStream)
                {
                    var line = reader.ReadLine();

                    if (line == "-----BEGIN CERTIFICATE-----")
                    {
                        continue;
                    }

                    if (line == "-----END CERTIFICATE-----")
                    {
                        // Malformed body text makes FromBase64String throw FormatException, which
                        // SafeLoadCertificate catches, rejecting the file.
                        var certData = Convert.FromBase64String(builder.ToString());
                        collection.Import(certData, null, EphemeralKeySetFlag);

                        Log.Trace($"Successfully imported a PEM certificate from a certificate file [{certFile}]");

                        builder = new System.Text.StringBuilder();

                        continue;
                    }

                    builder.Append(line);
                }
            }

            // Also true when no END line was found, in which case nothing was added.
            return true;
        }

        /// <summary>
        /// Runs three checks and returns true only if all pass; each failing check is logged in
        /// detail, and none skips the others.
        /// </summary>
        private bool ValidateCertificate(X509Certificate2 cert, X509Chain chain, SslPolicyErrors errors)
        {
            // Chain errors alone are tolerated because the chain is rebuilt below with the trusted
            // certificates. Any other flag fails this check, even when combined with chain errors;
            // for example, NameMismatch plus ChainErrors fails.
            var isValidSslPolicy = errors == SslPolicyErrors.None || errors == SslPolicyErrors.RemoteCertificateChainErrors;

            Log.Debug($"Server Certificate passed Ssl Policies: {isValidSslPolicy}");

            if (!isValidSslPolicy)
            {
                // (errors | flag) == errors holds exactly when that flag's bit is already set in
                // errors.
                if ((errors | SslPolicyErrors.RemoteCertificateNotAvailable) == errors)
                {
                    Log.Warn("Server Certificate Ssl Policies failed. Server didn't provide any certificate");
                }

                if ((errors | SslPolicyErrors.RemoteCertificateNameMismatch) == errors)
                {
                    Log.Warn("Server Certificate Ssl Policies failed. Server certificate doesn't match server host name.\n" +
                             "Server Host name should match (exact or wildcard) with one of the entries in the Subject Alternative Names (SAN) or if SAN is not defined should match (exact or wildcard) the Subject Common Name (CN)");
                }
            }

            // Mutates the chain passed in. The trusted certificates become extra candidates for
            // intermediates and roots, and an unknown root authority is allowed, so a chain ending
            // in a root absent from the system store can still build.
            chain.ChainPolicy.ExtraStore.AddRange(_trustedCertificates);
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;

            var isValidChain = chain.Build(cert);

            Log.Debug($"Server Certificate Chain is valid: {isValidChain}");

            if (!isValidChain)
            {
                var chainErrorsMessage = string.Empty;
                var chainElements = chain.ChainElements.GetEnumerator();

                while (chainElements.MoveNext())
                {
                    var chainElement = chainElements.Current;
                    foreach (var errorStatus in chainElement.ChainElementStatus)
                    {
                        chainErrorsMessage += String.Format("\nCertificate [{0}] Status [{1}]: {2}", chainElement.Certificate.Subject, errorStatus.Status, errorStatus.StatusInformation);
                    }
                }

                Log.Warn($"Server Certificate Chain is not valid and has errors: {chainErrorsMessage}");
            }

            // Because AllowUnknownCertificateAuthority lets a chain end at any root, this check is
            // what ties the chain to the supplied set: some element must share a public key with a
            // trusted certificate.
            var isTrustedChain = HasCommonCertificate(chain, _trustedCertificates);

            Log.Debug($"Server Certificate Chain is trusted: {isTrustedChain}");

            if (!isTrustedChain)
            {
                var chainCertificates = string.Empty;
                var chainElements = chain.ChainElements.GetEnumerator();

                while (chainElements.MoveNext())
                {
                    var chainElement = chainElements.Current;

                    chainCertificates += ("\n" + chainElement.Certificate.Subject);
                }

                var trustedCertificates = string.Empty;
                var trustedCertificateEnumerator = _trustedCertificates.GetEnumerator();
                while (trustedCertificateEnumerator.MoveNext())
                {
                    var c = trustedCertificateEnumerator.Current;

                    trustedCertificates += ("\n" + c.Subject);
                }

                Log.Warn("Server Certificates Chain cannot be trusted. The chain doesn't match with the Trusted Certificates provided." +
                         $"\nServer Certificates: {chainCertificates}" +
                         $"\nTrusted Certificates: {trustedCertificates}");
            }

            return isValidSslPolicy && isValidChain && isTrustedChain;
        }

        /// <summary>
        /// Compares public keys rather than whole certificates, so a reissued certificate with the
        /// same key still matches. The nested loops stop at the first match, and an empty chain or
        /// collection gives false.
        /// </summary>
        private static bool HasCommonCertificate(X509Chain chain, X509Certificate2Collection collection)
        {
            var chainElements = chain.ChainElements.GetEnumerator();

            while (chainElements.MoveNext())
            {
                var chainElement = chainElements.Current;

                var trustedCertificateEnumerator = collection.GetEnumerator();
                while (trustedCertificateEnumerator.MoveNext())
                {
                    var trustedCertificate = trustedCertificateEnumerator.Current;

                    if (chainElement.Certificate.GetPublicKey().SequenceEqual(trustedCertificate.GetPublicKey()))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    internal static class X509Extensions
    {
        /// <summary>
        /// Byte-by-byte equality: false if either array is null or the lengths differ, and true for
        /// two empty arrays.
        /// </summary>
        public static bool SequenceEqual(this byte[] first, byte[] second)
        {
            if (first == null || second == null)
            {
                return false;
            }

            if (first.Length != second.Length)
            {
                return false;
            }

            for (var i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
