/*
 * Holds where to find trusted SSL certificates: a single file, a directory, or both. The
 * constructor throws InvalidOperationException when both are null or empty, so at least one is
 * always set.
 */
using System;

namespace AlviRel.Controller_api.Communication.Http;

public class CustomSslCertificateCheckSettings
{
    public string CertificateFile { get; }
    public string CertificateDirectory { get; }

    public CustomSslCertificateCheckSettings(string certificateFile, string certificateDirectory)
    {
        if (string.IsNullOrEmpty(certificateFile) && string.IsNullOrEmpty(certificateDirectory))
        {
            throw new InvalidOperationException("Both certificateFile and certificateDirectory are empty");
        }

        CertificateFile = certificateFile;
        CertificateDirectory = certificateDirectory;
    }
}
