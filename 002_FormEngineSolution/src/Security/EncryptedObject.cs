/*
 * Packages the output of SecUtiltity.MakeEncrypted as Base64 text: the AES ciphertext, its SHA-256
 * hash and the sender's per-message DH public key, ready to serialize as strings.
 */
using System;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Parameters;
using System.Security.Cryptography;
using Org.BouncyCastle.Utilities;


namespace FormEngine
{
    namespace Security
    {
        public class EncryptedObject
        {
            public string EncryptedData { get; private set; }
            public string DataSignature { get; private set; }
            public string PublicKey { get; private set; }

            public EncryptedObject(byte[] encrypted_data, byte[] data_signature, BigInteger public_key)
            {
                // Null or empty input leaves the property null, not empty.
                if((encrypted_data != null) && (encrypted_data.Length > 0))
                {
                    EncryptedData = Convert.ToBase64String(encrypted_data);
                }
                if ((data_signature != null) && (data_signature.Length > 0))
                {
                    DataSignature = Convert.ToBase64String(data_signature);
                }
                // GetFileKey yields an empty string for keys below one.
                PublicKey = SecUtiltity.GetFileKey(public_key);

            }
        }
    }
}
