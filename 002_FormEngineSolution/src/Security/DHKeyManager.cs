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
                DHKeyPair local = new DHKeyPair(key_serial);

                local.SetPrivateKey(SecUtiltity.GetRandomBigInt(SecConstants.DH_PRIVATE_KEY_MINIMUM_LENGTH_BITS));
                local.SetPublicKey(SecConstants.RFC_3526_GENERATOR().ModPow(local.GetPrivateKey(),
                                                                            SecConstants.RFC_3526_PRIME_MODULO()));
                return local;
            }
        }
    }
}
