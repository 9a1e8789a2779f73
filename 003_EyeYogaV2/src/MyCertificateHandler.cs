/*
 * Plugs into UnityWebRequest's TLS check and turns the raw server certificate into a yes-or-no
 * answer.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;


/// <summary>
/// 校验服务器证书：证书链有效时返回true
/// </summary>
public class MyCertificateHandler : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        // Parses the received bytes and returns the result of Verify, which builds the chain
        // against this machine's trust stores.
        return new X509Certificate2(certificateData).Verify();
    }
}
