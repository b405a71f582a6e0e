using System;
using System.Text;
using Org.BouncyCastle.Math;

namespace FormEngine
{
    namespace Security
    {
        /// <summary>
        /// Holds a DH key pair and its numeric ID; key values are stored only when they are not
        /// negative.
        /// </summary>
        public class DHKeyPair
        {
            /// <summary>
            /// BigInteger here is a reference type, so after the uint-only constructor both keys
            /// stay null until the setters run, and the getters return null.
            /// </summary>
            private BigInteger _private_key;
            private BigInteger _public_key;
            private uint _key_id;
            /// <summary>
            /// Used only by the custom form engine JSON serializer / deserializer
            /// then immediately follow up with one assignment call for each key component
            /// as there are corresponding Get / Set pairs to use for each of the
            /// three components (2 BigInts and a uint32 number)
            /// </summary>
            /// <param name="key_id"></param>
            public DHKeyPair(uint key_id)
            {
                if (key_id < 0)
                {
                    throw new ArgumentException("DHKeyPair: DH Key ID value cannot be less than 1");
                }
                _key_id = key_id;
            }
            public DHKeyPair(BigInteger private_key, BigInteger public_key, uint key_id)
            {

                // Zero is accepted for either key; only negative values are rejected.
                if (private_key.CompareTo(BigInteger.Zero) < 0)
                {
                    throw new ArgumentException("DHKeyPair: Private key value cannot be less than 0");
                }
                if (public_key.CompareTo(BigInteger.Zero) < 0)
                {
                    throw new ArgumentException("DHKeyPair: Public key value cannot be less than 0");
                }

                // Key IDs start at 1 in this constructor, so 0 throws.
                if (key_id < 1)
                {
                    throw new ArgumentException("DHKeyPair: DH Key ID value cannot be less than 1");
                }

                _key_id = key_id;
                _private_key = private_key;
                _public_key = public_key;
            }

            /// <summary>
            /// Used by the formScreenEngine JSON Keypair deserializer
            /// </summary>
            /// <param name="public_key"></param>
            /// <returns></returns>
            public void SetPublicKey(BigInteger public_key)
            {
                // Zero is allowed. Each call replaces the stored value, so calling it again
                // overwrites the earlier key.
                if (public_key.CompareTo(BigInteger.Zero) < 0)
                {
                    throw new ArgumentException("SetPublicKey: Private key value cannot be less than 0");
                }
                _public_key = public_key;
            }
            /// <summary>
            /// Used by the formScreenEngine JSON Keypair deserializer
            /// </summary>
            /// <param name="private_key"></param>
            public void SetPrivateKey(BigInteger private_key)
            {
                if (private_key.CompareTo(BigInteger.Zero) < 0)
                {
                    throw new ArgumentException("SetPrivateKey: Private key value cannot be less than 0");
                }
                _private_key = private_key;
            }
            
            /// <summary>
            /// Gets the public key value as a BigInteger
            /// </summary>
            /// <returns></returns>
            public BigInteger GetPublicKey()
            {
                return _public_key;
            }
            /// <summary>
            /// Gets the private key value as a BigInteger
            /// </summary>
            /// <returns></returns>
            public BigInteger GetPrivateKey()
            {
                return _private_key;
            }
            /// <summary>
            /// Gets the key id as a uint32
            /// </summary>
            /// <returns></returns>
            public uint GetKeyID()
            {
                return _key_id;
            }
            /// <summary>
            /// Gets the key id represented as an array of bytes in the host platform's byte order
            /// </summary>
            /// <returns></returns>
            public byte[] GetKeyIDBytes()
            {
                // Always four bytes. Key ID 1 gives 01 00 00 00 on a little-endian host and 00 00
                // 00 01 on a big-endian one.
                return BitConverter.GetBytes(_key_id);
            }
        } //class
    } // namespace
}
