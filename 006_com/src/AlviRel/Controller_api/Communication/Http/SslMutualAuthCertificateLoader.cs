/*
 * Finds the client certificate for mutual TLS by thumbprint, searching the local machine's
 * personal store first and the current user's personal store second. GetClientCertificate runs
 * that search once and caches the outcome, including a null when no store matched, so later calls
 * reuse it.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using AlviRel.Log;
using AlviRel.Utils.Logger;

namespace AlviRel.Controller_api.Communication.Http
{
   
    internal class SslMutualAuthCertificateLoader
    {
        private static readonly LazyLogger Logger = new LazyLogger(DotNetLogContext.REST + "SSLMutualAuthenticationHelper");

        private X509CertificateOrNothing _clientCertificate;

        public SslMutualAuthCertificateLoader(string clientCertificateThumbprint)
        {
            ClientCertificateThumbprint = clientCertificateThumbprint;
        }

        /// <summary>
        /// Read during each store search; changing it after the first GetClientCertificate call has
        /// no effect because the result is cached.
        /// </summary>
        public string ClientCertificateThumbprint { get; set; }
        /// <summary>
        /// Returns the first store certificate whose Thumbprint matches through
        /// equalsIgnoreCaseFail, or null. Exceptions while opening or enumerating are logged and
        /// give null, and the store is closed in every case.
        /// </summary>
        private X509Certificate GetCertificateFromStore(X509Store store)
        {
            X509Certificate certificate = null;
            Logger.Debug($"Client certificate Thumbprint from configuration - {ClientCertificateThumbprint}");

            try
            {
                store.Open(OpenFlags.OpenExistingOnly);
                foreach (X509Certificate2 cert in store.Certificates)
                {
                    if (cert.Thumbprint.equalsIgnoreCaseFail(ClientCertificateThumbprint))
                    {
                        Logger.Debug($"Found a matching cert from the certificate store. Certificate Thumbprint {cert.Thumbprint}");
                        certificate = cert;
                        break;
                    }

                    Logger.Debug($"Config not matching certificate with thumbprint - {cert.Thumbprint}");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error while reading certificate from store");
            }
            finally
            {
                store.Close();
            }

            return certificate;
        }


        public X509Certificate GetClientCertificate()
        {
            // EnsureInitialized treats a null field as not yet initialized, so the non-null
            // wrapper lets a missing certificate be cached too. Concurrent first calls may run the
            // search more than once but publish one result.
            var certificateOrNothing = LazyInitializer.EnsureInitialized(ref _clientCertificate, () =>
            {
                var localMachineCertificate = GetCertificateFromStore(new X509Store(StoreName.My, StoreLocation.LocalMachine));

                return new X509CertificateOrNothing(localMachineCertificate ?? GetCertificateFromStore(new X509Store(StoreName.My, StoreLocation.CurrentUser)));
            });

            return certificateOrNothing.Certificate;
        }

        private class X509CertificateOrNothing
        {
            public readonly X509Certificate Certificate;

            public X509CertificateOrNothing(X509Certificate certificate)
            {
                Certificate = certificate;
            }
        }
    }
}
