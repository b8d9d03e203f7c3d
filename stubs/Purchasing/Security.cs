// Stand-in for Unity IAP's receipt security (UnityEngine.Purchasing.Security) and its generated tangle files: no key is held, so every receipt is refused.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        public int purchaseState { get; private set; }
        public string purchaseToken { get; private set; }
    }

    /// <summary>Generated Google Play key file: holds no key here.</summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    /// <summary>Generated Apple root certificate file: holds no certificate here.</summary>
    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        /// <summary>Always throws: with no key no receipt can be verified.</summary>
        public IPurchaseReceipt[] Validate(string receipt)
        {
            throw new IAPSecurityException("Receipt refused: no validation key");
        }
    }
}
