/*
 * Holds the certificate thumbprint used to look up the client certificate for mutual TLS.
 */
namespace AlviRel.Controller_api.Communication.Http
{
    public class MutualSslSettings
    {
        public string CertificateThumbPrint { get; }

        public MutualSslSettings(string certificateThumbPrint)
        {
            CertificateThumbPrint = certificateThumbPrint;
        }
    }
}
