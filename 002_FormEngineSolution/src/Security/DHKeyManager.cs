using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Parameters;
using System.Security.Cryptography;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using FormScreenEngine;

namespace FormEngine
{
    namespace Security
    {

        /// <summary>
        /// Every key pair receives serial 1, because GenerateKeyPair resets the counter before each
        /// use.
        /// </summary>
        public class DHKeyManager
        {
            private uint key_serial = 0;

            /// <summary>
            /// This method will generate a DHKeyPair object with values set to the 
            /// private and publi key fields as big integer objects.  It will also set
            /// the key ID serial number to 1
            /// </summary>
            /// <returns></returns>
            public DHKeyPair GenerateKeyPair()
            {
                key_serial = 1;
                DHKeyPair key_pair = new DHKeyPair(key_serial);

                // The private key is a non-negative integer built from cryptographic random bytes.
                key_pair.SetPrivateKey(SecUtiltity.GetRandomBigInt(SecConstants.DH_PRIVATE_KEY_MINIMUM_LENGTH_BITS));
                // The public key is generator^private mod prime, using the RFC 3526 group
                // constants.
                key_pair.SetPublicKey(SecConstants.RFC_3526_GENERATOR().ModPow(key_pair.GetPrivateKey(),
                                                                            SecConstants.RFC_3526_PRIME_MODULO()));
                return key_pair;
            }
        }
    }
}
