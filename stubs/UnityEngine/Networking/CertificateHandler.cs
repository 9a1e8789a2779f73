// Stand-in for UnityEngine.Networking.CertificateHandler (Unity's web request module): when a request
// has one, the server's certificate of an https connection is accepted only if ValidateCertificate,
// given the certificate's raw (DER) bytes, returns true. The base class accepts none.
using System;

namespace UnityEngine.Networking
{
    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData)
        {
            return false;
        }

        internal bool Validate(byte[] certificateData)
        {
            return ValidateCertificate(certificateData);
        }

        public void Dispose()
        {
        }
    }
}
