using System;
using System.Linq;
using System.Text;
using System.IO;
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
        public class SecUtiltity
        {
            /// <summary>
            /// Created on first use and then shared by every call.
            /// </summary>
            private static RNGCryptoServiceProvider _random_crypt_prov;
            private static Random _random_gen;
            public const string PrivateKeyExtention = @".private";
            public const string PublicKeyExtention = @".public";

            /// <summary>
            /// AES encryption.  Optionally start at a non-zero counter value
            /// </summary>
            /// <param name="key"></param>
            /// <param name="plain_data_array"></param>
            /// <param name="counter"></param>
            /// <returns></returns>
            public static byte[] AESGetEncrypt(byte[] key, byte[] plain_data_array, ulong counter)
            {
                // Only a 16-byte key is accepted, so this is always AES-128.
                if ((key == null) || (key.Length == 0) || (key.Length != 16))
                {
                    throw new ArgumentException("AESGetEncrypt: The key cannot be null/empty and must be 16 bytes in length");
                }
                if ((plain_data_array == null) || (plain_data_array.Length == 0))
                {
                    throw new ArgumentException("AESGetEncrypt: The plain data be null/empty");
                }
                // CTR mode with no padding makes the output the same length as the input.
                // Decryption uses the same keystream, so both sides must use the same key and
                // starting counter.
                IBufferedCipher cipher = CipherUtilities.GetCipher(@"AES/CTR/NoPadding");


                ParametersWithIV iv_param = new ParametersWithIV(new KeyParameter(key), GetAESCounterBytes(counter));
                cipher.Init(true, iv_param);
                return cipher.DoFinal(plain_data_array);

            }


            /// <summary>
            /// AES decryption.  Optionally start read at a non-zero counter value
            /// </summary>
            /// <param name="key"></param>
            /// <param name="encrypted_data_array"></param>
            /// <param name="counter"></param>
            /// <returns></returns>
            public static byte[] AESGetDecrypt(byte[] key, byte[] encrypted_data_array, ulong counter)
            {
                if ((key == null) || (key.Length == 0) || (key.Length != 16))
                {
                    throw new ArgumentException("AESGetDecrypt: The key cannot be null/empty and must be 16 bytes in length");
                }
                if ((encrypted_data_array == null) || (encrypted_data_array.Length == 0))
                {
                    throw new ArgumentException("AESGetDecrypt: The encrypted data be null/empty");
                }
                IBufferedCipher cipher = CipherUtilities.GetCipher(@"AES/CTR/NoPadding");


                ParametersWithIV iv_param = new ParametersWithIV(new KeyParameter(key), GetAESCounterBytes(counter));
                cipher.Init(false, iv_param);

                return cipher.DoFinal(encrypted_data_array);
            }
            /// <summary>
            /// AES decryption.  Optionally start read at a non-zero counter value.  Count is
            /// a byte array in big endian
            /// </summary>
            /// <param name="key"></param>
            /// <param name="encrypted_data_array"></param>
            /// <param name="counter"></param>
            /// <returns></returns>
            public static byte[] AESGetDecrypt(byte[] key, byte[] encrypted_data_array, byte[] counter)
            {
                if ((key == null) || (key.Length == 0) || (key.Length != 16))
                {
                    throw new ArgumentException("AESGetDecrypt: The key cannot be null/empty and must be 16 bytes in length");
                }
                if ((encrypted_data_array == null) || (encrypted_data_array.Length == 0))
                {
                    throw new ArgumentException("AESGetDecrypt: The encrypted data be null/empty");
                }
                IBufferedCipher cipher = CipherUtilities.GetCipher(@"AES/CTR/NoPadding");


                ParametersWithIV iv_param = new ParametersWithIV(new KeyParameter(key), GetAESCounterBytes(counter));
                cipher.Init(false, iv_param);

                return cipher.DoFinal(encrypted_data_array);
            }
            

            /// <summary>
            /// Convert an unassigned 64 bit integer to an array of bytes in big endian.  Basically, aligning the
            /// integer on the least significant byte and 0 fill up the remaining bytes, then convert to big endian
            /// </summary>
            /// <param name="counter"></param>
            /// <returns></returns>
            private static byte[] GetAESCounterBytes(ulong counter)
            {
                // The bytes are reversed on little-endian hosts so the counter is big-endian on
                // any host. For example, counter 1 becomes 00 00 00 00 00 00 00 01 in the first 8
                // bytes of the block, and the remaining bytes are zero.
                byte[] counter_bytes = BitConverter.GetBytes(counter);
                if (BitConverter.IsLittleEndian == true)
                {
                    Array.Reverse(counter_bytes);
                }
                return GetAESCounterBytes(counter_bytes);
            }

            /// <summary>
            /// Copies the big endian counter bytes to the start of a 16 byte AES block;
            /// the remaining bytes of the block are left zero
            /// </summary>
            /// <param name="counter_bytes"></param>
            /// <returns></returns>
            private static byte[] GetAESCounterBytes(byte[] counter_bytes)
            {
                // More counter bytes than the block length throw IndexOutOfRangeException in the
                // copy loop below.
                if ((counter_bytes == null) || (counter_bytes.Length < 8))
                {
                    throw new ArgumentException("The counter bytes cannot be null or its length less than 8");
                }

                byte[] return_buffer = new byte[SecConstants.IV];

                for (int i = 0; i < counter_bytes.Length; i++)
                {
                    return_buffer[i] = counter_bytes[i];
                }

                return return_buffer;
            }

            /// <summary>
            /// This method computes the shared secret.  For the DH key exchange protocol, the source 
            /// party computes the secret key (encryption key) from the target (form data consumer) 
            /// public key.  The target party is able to reconstruct this key, which is used expressly
            /// to encrypt the underlying data from the source party
            /// </summary>
            /// <param name="my_key_pair"></param>
            /// <param name="public_key"></param>
            /// <param name="generator"></param>
            /// <param name="prime_modulo"></param>
            /// <returns></returns>
            public static BigInteger ComputeSecretKey(DHKeyPair my_key_pair, BigInteger public_key, BigInteger generator, BigInteger prime_modulo)
            {
                // Both parties reach the same value because (g^b)^a = (g^a)^b mod p. Every input
                // must be at least 1, and a null argument throws.
                if (my_key_pair == null)
                {
                    throw new ArgumentException("ComputeSecret:  My Key Pair cannot be null");
                }
                if (my_key_pair.GetPrivateKey().CompareTo(BigInteger.One) < 0)
                {
                    throw new ArgumentException("ComputeSecret: Private key in my_key_pair value cannot be less than 0");
                }
                if (public_key.CompareTo(BigInteger.One) < 0)
                {
                    throw new ArgumentException("ComputeSecret: Public key value cannot be less than 0");
                }
                if (generator.CompareTo(BigInteger.One) < 0)
                {
                    throw new ArgumentException("ComputeSecret: Generator value cannot be less than 0");
                }
                if (prime_modulo.CompareTo(BigInteger.One) < 0)
                {
                    throw new ArgumentException("ComputeSecret: Prime Modulo value cannot be less than 0");
                }
                
                return public_key.ModPow(my_key_pair.GetPrivateKey(), prime_modulo);
            }
            /// <summary>
            /// Computes the secret key using the standard RFC 3526 2048 bit prime
            /// modulo and 2 as the generator.
            /// </summary>
            /// <param name="my_key_pair"></param>
            /// <param name="public_key"></param>
            /// <returns></returns>
            public static BigInteger ComputeSecretKey(DHKeyPair my_key_pair, BigInteger public_key)
            {
                return ComputeSecretKey(my_key_pair, public_key, SecConstants.RFC_3526_GENERATOR(), SecConstants.RFC_3526_PRIME_MODULO());  
            }

            /// <summary>
            /// This method takes the big integer representation of a DH encryption key and converts
            /// it to the 16 byte buffer needed for use with the AES symmmetrical encryption scheme
            /// </summary>
            /// <param name="encryption_key"></param>
            /// <returns></returns>
            public static byte[] MakeKeyBuffer(BigInteger encryption_key)
            {
                // BouncyCastle ToByteArray is big-endian, so after the reversal on little-endian
                // hosts the buffer holds the lowest-order 16 bytes, least significant first. Which
                // bytes are chosen depends on host byte order, so both ends must agree. A value
                // shorter than 16 bytes makes BlockCopy throw ArgumentException.
                if (encryption_key.CompareTo(BigInteger.Zero) < 0)
                {
                    return null;
                }
                byte[] key_buffer = encryption_key.ToByteArray();
                if (BitConverter.IsLittleEndian == true)
                {
                    Array.Reverse(key_buffer);
                }
                byte[] aligned_bits = new byte [16];
                Buffer.BlockCopy(key_buffer, 0, aligned_bits, 0, aligned_bits.Length); // 16 bytes == 128 bits
                return aligned_bits;
            }
               
            /// <summary>
            /// Fills a byte array of the given length with cryptographically
            /// strong random values
            /// </summary>
            /// <param name="byte_array_length"></param>
            /// <returns></returns>
            public static byte[] GetRandomByteArray(int byte_array_length)
            {
                // A length of zero gives an empty array, and a negative length throws
                // OverflowException.
                byte[] random_array = new byte [byte_array_length];
                if (_random_crypt_prov == null)
                {
                    _random_crypt_prov = new RNGCryptoServiceProvider();
                }
                _random_crypt_prov.GetBytes(random_array);
               
                return random_array;
            }
            

            /// <summary>
            /// Returns a non-negative random integer not less than the given
            /// minimum value
            /// </summary>
            /// <param name="min_value"></param>
            /// <returns></returns>
            public static uint GetRandomInteger(int min_value)
            {
                // This uses System.Random, not the cryptographic provider. Next excludes
                // int.MaxValue unless min_value equals it. A negative min_value can give a
                // negative draw, which is flipped to its absolute value, so the result is not
                // bounded below by min_value.
                if (_random_gen == null)
                {
                    _random_gen = new Random();
                }
                int gen_int = _random_gen.Next(min_value, int.MaxValue);
                if (gen_int < 0)
                {
                    gen_int = gen_int * -1;
                }
                return (uint)gen_int;
                
            }

          
            /// <summary>
            /// Utility method that gets an array of bytes containing random values and
            /// creates a BigInteger from the equivalent unsigned number
            /// </summary>
            /// <param name="byte_array_length"></param>
            /// <returns></returns>
            public static BigInteger GetRandomBigInt(int byte_array_length)
            {
                byte[] random_bytes = GetRandomByteArray(byte_array_length);
         
                // Sign 1 reads the bytes as an unsigned magnitude, so a single 0xFF is 255 rather
                // than -1. Leading zero bytes make the number shorter than the byte count.
                return new BigInteger(1, random_bytes);
            }
            

            /// <summary>
            /// Simple sha256 utility
            /// </summary>
            /// <param name="buffer"></param>
            /// <returns></returns>
            public static byte[] SHA256GetHash(byte[] buffer)
            {
                // Null or empty input gives null. Otherwise the result is the 32-byte digest.
                if (!IsBufferValid(buffer))
                {
                    return null;
                }
                byte[] to_return = null;
                try
                {
                    Sha256Digest digest = new Sha256Digest();
                    digest.BlockUpdate(buffer, 0, buffer.Length);
                    to_return = new byte[digest.GetDigestSize()];
                    digest.DoFinal(to_return, 0);
                }
                catch
                {
                    to_return = null;
                }
                return to_return;

            }
            /// <summary>
            /// Simple Sanity check on rawdata buffer
            /// </summary>
            /// <param name="buffer"></param>
            /// <returns></returns>
            public static bool IsBufferValid(byte[] buffer)
            {
                if ((buffer == null) || (buffer.Length < 1))
                {
                    return false;
                }

                return true;
            }
             /// <summary>
            /// If a UTF8 encoded string compliant buffer / byte array cannot be
            /// produced from the input string a null buffer will be returned
            /// instead crushing the pipeline on a cast exception
            /// </summary>
            /// <param name="to_convert"></param>
            /// <returns></returns>
            public static byte[] ConvertToBytes(string to_convert)
            {
                if (string.IsNullOrEmpty(to_convert))
                {
                    return null;
                }
                // Encoding.UTF8 replaces unpaired surrogates instead of throwing.
                return Encoding.UTF8.GetBytes(to_convert);
            }
            /// <summary>
            /// If a UTF8 encoded string could be produced from the input buffer
            /// a null is returned instead crushing the party on a cast exception
            /// </summary>
            /// <param name="buffer"></param>
            /// <returns></returns>
            public static string ConvertToString(byte[] buffer)
            {
                if (!IsBufferValid(buffer))
                {
                    return null;
                }
                // Invalid byte sequences decode to the replacement character rather than throwing.
                return Encoding.UTF8.GetString(buffer);
            }

            /// <summary>
            /// Writes the given key to a file as the base 64 encoding of its byte
            /// representation, so the key for a given form can be read back later.
            /// </summary>
            /// <param name="file_uri"></param>
            /// <param name="key"></param>
            /// <returns></returns>
            public static bool WriteKeyToFile(string file_uri, BigInteger key)
            {
                bool did_write = false;
                // Keys below 1 and empty paths are not written. An existing file is overwritten,
                // and any I/O failure is reported as false.
                if (key.CompareTo(BigInteger.One) < 0)
                {
                    return did_write;
                }
                if (string.IsNullOrEmpty(file_uri))
                {
                    return did_write;
                }
                try
                {
                    byte[] key_pair_bytes = key.ToByteArray();
                    // The reversal here is undone in ReadKeyFromFile, so a file written and read
                    // on hosts of the same byte order round-trips to the same value.
                    if (BitConverter.IsLittleEndian == true)
                    {
                        Array.Reverse(key_pair_bytes);
                    }
                    string key_pair_64 = Convert.ToBase64String(key_pair_bytes);
                    File.WriteAllText(file_uri, key_pair_64);
                    did_write = true;
                }
                catch
                {
                    did_write = false;
                }
                return did_write;
            }

            /// <summary>
            /// This is the complement to the previous method in this class in that it would be used to 
            /// read back the key for a give form from the underlying file system so it can be
            /// used in the process of decrypting the data for that form.  There is no crypto performed as
            /// this type of security is offered at the file-system level by Android.  So this is just a convience
            /// for the software engineering supporting the deserialization of the keys from the file system.
            /// </summary>
            /// <param name="file_uri"></param>
            /// <returns></returns>
            public static BigInteger ReadKeyFromFile(string file_uri)
            {
                // Returns null for an empty path, an unreadable or empty file, or invalid base 64.
                // Trim allows a trailing newline in the file.
                if (string.IsNullOrEmpty(file_uri))
                {
                    return null;
                }
                BigInteger key = null;

                try
                {
                    string key_pair_64 = File.ReadAllText(file_uri);
                    if (string.IsNullOrEmpty(key_pair_64))
                    {
                        return key;
                    }
                    byte[] key_pair_bytes = Convert.FromBase64String(key_pair_64.Trim());
                    if (BitConverter.IsLittleEndian == true)
                    {
                        Array.Reverse(key_pair_bytes);
                    }
                    // This is the signed big-endian constructor. The sign byte kept by ToByteArray
                    // on write keeps the value positive.
                    key = new BigInteger(key_pair_bytes); 
                }
                catch
                {
                    key = null;
                }

                return key;
                    
            }

            /// <summary>
            /// This method reads a file containing a base 64 encoding of the DH public key to be
            /// used (used on the Form Screen / Data Consumer end of the DH Key Exchange pair)
            /// </summary>
            /// <param name="file_uri"></param>
            /// <returns></returns>
            public static string ReadKeyFile(string file_uri)
            {
                // Returns the raw text, or an empty string when the read fails, while an empty
                // path gives null.
                if (string.IsNullOrEmpty(file_uri))
                {
                    return null;
                }
                string key_64 =string.Empty;

                try
                {
                    key_64 = File.ReadAllText(file_uri);
                }
                catch
                {
                    key_64 = string.Empty;
                }
                return key_64;
            }

            /// <summary>
            /// This is a super critical method.  The file based sequence for all forms is 
            /// a DHKeyPair.  For any given form the first key to be generated is the private
            /// key then the public key.  The former is stored in a file called the "Form Key"
            /// and the later is stored in a file called "Common Form Key".
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            public static string GetFileKey(BigInteger key)
            {
                // Uses the same byte order and base 64 form as WriteKeyToFile, so MakeFormKey can
                // read the result back.
                if (key.CompareTo(BigInteger.One) < 0)
                {
                    return string.Empty;
                }
                byte[] to_encode = key.ToByteArray();
                if (BitConverter.IsLittleEndian == true)
                {
                    Array.Reverse(to_encode);
                }
                return Convert.ToBase64String(to_encode);
            }

            /// <summary>
            /// Makes a big int private form key from the the String64 encoding stored
            /// in a keyfile associated with a given form
            /// </summary>
            /// <param name="public_string_64"></param>
            /// <returns></returns>
            public static BigInteger MakeFormKey(string public_string_64)
            {
                // Any decode failure gives null. A null key passed on to ComputeSecretKey then
                // throws.
                if (string.IsNullOrEmpty(public_string_64))
                {
                    return null;
                }
                BigInteger big_key = null;
                try
                {
                    byte[] bits = Convert.FromBase64String(public_string_64.Trim());
                    if (BitConverter.IsLittleEndian == true)
                    {
                        Array.Reverse(bits);
                    }
                    big_key = new BigInteger(bits);
                }
                catch
                {
                    big_key = null;
                }
                return big_key;
                
            }

            /// <summary>
            /// As stated in the method can this encryption and signature generator for
            /// data as well as the encapsulation of data.  In this case it is encapsulating
            /// it with a 64 bit conversion of te sender's DH public key.  Using this sender's
            /// key the form public key and form id all the data transferred in a given form
            /// can be decrypted and verified.
            /// </summary>
            /// <param name="public_key_64"></param>
            /// <param name="instance_data"></param>
            /// <returns></returns>
            public static EncryptedObject MakeEncrypted(string public_key_64, string instance_data)
            {
                // A fresh key pair is made on every call, and its public key travels with the data
                // so the receiver can derive the same AES key. Any failure is logged to the
                // console and gives null.
                EncryptedObject encrypted = null;
                if ((string.IsNullOrEmpty(public_key_64)) || (string.IsNullOrEmpty(instance_data)))
                {
                    return null;
                }
                try
                {
                    BigInteger form_key = MakeFormKey(public_key_64); // decode key file data
                    DHKeyManager dh_key_man = new DHKeyManager();
                    DHKeyPair instance_pair = dh_key_man.GenerateKeyPair();
                    byte[] key_buffer = MakeKeyBuffer(ComputeSecretKey(instance_pair, form_key));

                    byte[] plain_data_bytes = ConvertToBytes(instance_data);
                    // SecConstants.IV is the starting counter here. MakeDescrypted must pass the
                    // same value.
                    byte[] encrypted_bytes = AESGetEncrypt(key_buffer, plain_data_bytes, SecConstants.IV);
                    // The hash covers the ciphertext, not the plain text, so MakeDescrypted can
                    // check it before deriving any key.
                    byte[] signature = SHA256GetHash(encrypted_bytes);
                    
                    encrypted = new EncryptedObject(encrypted_bytes, signature, instance_pair.GetPublicKey()); 
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                    encrypted = null;
                }
                return encrypted;
            } // MakeEncrypted

            /// <summary>
            /// Use the form_key and the instance_public to generate a decrypted instance for
            /// viewing in the form screen engine
            /// </summary>
            /// <param name="form_key"></param>
            /// <param name="instance_public_key_64"></param>
            /// <param name="encrypted_data"></param>
            /// <returns></returns>
            public static string MakeDescrypted(byte[] form_key, string instance_public_key_64, string encrypted_data, string instance_signature)
            {
                // form_key holds the UTF-8 bytes of the base 64 key file text, which is why it is
                // converted to a string and then decoded. A signature mismatch or empty data
                // throws inside the try, so the method returns null.
                string decrypted = null;
                try
                {
                    byte[] encrypted_bytes = Convert.FromBase64String(encrypted_data);
                    if (!SHA256GetHash(encrypted_bytes).SequenceEqual(Convert.FromBase64String(instance_signature)))
                    {
                        throw new ArgumentException("MakeDescrypted: The signature does not match the encrypted data");
                    }
                    // Serial 1 matches the serial given by GenerateKeyPair; only the private key
                    // is set, which is all ComputeSecretKey reads.
                    DHKeyPair form_pair = new DHKeyPair(1);
                    form_pair.SetPrivateKey(MakeFormKey(ConvertToString(form_key))); // decode key file data
                    byte[] key_buffer = MakeKeyBuffer(ComputeSecretKey(form_pair, MakeFormKey(instance_public_key_64)));

                    decrypted = ConvertToString(AESGetDecrypt(key_buffer, encrypted_bytes, SecConstants.IV));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                    decrypted = null;
                }
                return decrypted;
            } // MakeDescrypted
        } //class
    } // namespace

}
