/*
 * Pairs a SecureStringAnsiHandle with its length, captured as a uint when the struct is
 * constructed.
 */
namespace Microsoft.Storage.Vds
{
    public struct SharedSecret
    {
        public SharedSecret(SecureStringAnsiHandle sharedSecret)
        {
            Secret = sharedSecret;
            SecretSize = (uint) sharedSecret.Length;
        }

        public SecureStringAnsiHandle Secret;
        public uint SecretSize;
    }
}
