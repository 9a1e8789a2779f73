using UnityEngine.Networking;


/// <summary>
/// 处理接口不安全安全问题， 任何返回true
/// </summary>
public class MyCertificateHandler : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        return true;
    }
}
