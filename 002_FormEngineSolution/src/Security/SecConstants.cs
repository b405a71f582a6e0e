/*
 * Supplies the Diffie-Hellman group values that DHKeyManager and SecUtiltity use: the RFC 3526
 * prime, a companion value named for that prime minus two, a small test modulus and the generator
 * 2, plus key-length and AES counter constants. The BigIntegers live in private static fields
 * parsed from hex strings on first use. Every public getter checks one shared flag and calls
 * SetModuloValues when it is unset, so callers may use any getter first and in any order.
 */
using Org.BouncyCastle.Math;

namespace FormEngine
{
    namespace Security
    {

        public class SecConstants
        {
            /// <summary>
            /// DHKeyManager.GenerateKeyPair passes this to GetRandomBigInt as the length argument
            /// when drawing the random private key.
            /// </summary>
            public const int DH_PRIVATE_KEY_MINIMUM_LENGTH_BITS = 320;
            /// <summary>
            /// Serves two roles in SecUtiltity: it sizes the AES counter block buffer, and it is
            /// the starting counter that MakeEncrypted and MakeDescrypted both pass, so decryption
            /// matches encryption only while both use this same constant.
            /// </summary>
            public const long IV = 16;
            /// <summary>
            /// These four are filled only by SetModuloValues; read them through the getters so the
            /// lazy setup runs first.
            /// </summary>
            private static BigInteger PRIME_MODULO;
            private static BigInteger PRIME_MODULO_MINUS_2;
            private static BigInteger GENERATOR;
            private static BigInteger SM_MODULO;
            /// <summary>
            /// Shared by all four getters and set to true only after every value has been parsed.
            /// </summary>
            private static bool _is_modulo_values_set = false;

            /// <summary>
            /// Standard RFC 3526 Prime Modulo 2048 bit value.
            /// </summary>
            /// <returns></returns>
            public static BigInteger RFC_3526_PRIME_MODULO()
            {
                // The first call to any getter parses all four values at once; later calls return
                // the cached objects.
                if (_is_modulo_values_set == false)
                {
                    SetModuloValues();
                }
                return PRIME_MODULO;
            }

            public static BigInteger RFC_3526_PRIME_MODULO_MINUS_TWO()
            {
                if (_is_modulo_values_set == false)
                {
                    SetModuloValues();
                }
                return PRIME_MODULO_MINUS_2;
            }

            /// <summary>
            /// dev - test/eval purpose only small prime moduli.  used in unit tests
            /// to eval code.
            /// </summary>
            /// <returns></returns>
            public static BigInteger SM_PRIME_MODULO()
            {
                if (_is_modulo_values_set == false)
                {
                    SetModuloValues();
                }
                return SM_MODULO;
            }

            /// <summary>
            /// Standard RFC 3526 Generator value always 2
            /// </summary>
            /// <returns></returns>
            public static BigInteger RFC_3526_GENERATOR()
            {
                if (_is_modulo_values_set == false)
                {
                    SetModuloValues();
                }
                return GENERATOR;
            }

            /// <summary>
            /// Setsup the serialize RFC 3526 and Small prime modulo values
            /// as strings and converts them to BigInteger methods
            /// </summary>
            private static void SetModuloValues ()
            {
                // The chunks are concatenated into one contiguous hex string; adding spaces or
                // other non-hex characters would make the radix-16 parse below throw.
                string PRIME_STR = @"FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD1";
                PRIME_STR += @"29024E088A67CC74020BBEA63B139B22514A08798E3404DD";
                PRIME_STR += @"EF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245";
                PRIME_STR += @"E485B576625E7EC6F44C42E9A637ED6B0BFF5CB6F406B7ED";
                PRIME_STR += @"EE386BFB5A899FA5AE9F24117C4B1FE649286651ECE45B3D";
                PRIME_STR += @"C2007CB8A163BF0598DA48361C55D39A69163FA8FD24CF5F";
                PRIME_STR += @"83655D23DCA3AD961C62F356208552BB9ED529077096966D";
                PRIME_STR += @"670C354E4ABC9804F1746C08CA237327FFFFFFFFFFFFFFFF";

                string PRIME_STR_MINUS_2 = @"0FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD1"
                                           + @"29024E088A67CC74020BBEA63B139B22514A08798E3404DD"
                                           + @"EF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245"
                                           + @"E485B576625E7EC6F44C42E9A637ED6B0BFF5CB6F406B7ED"
                                           + @"EE386BFB5A899FA5AE9F24117C4B1FE649286651ECE45B3D"
                                           + @"C2007CB8A163BF0598DA48361C55D39A69163FA8FD24CF5F"
                                           + @"83655D23DCA3AD961C62F356208552BB9ED529077096966D"
                                           + @"670C354E4ABC9804F1746C08CA237327FFFFFFFFFFFFFFFD";

                // Reached only through SM_PRIME_MODULO.
                string SM_PRIME_STR = @"7FFFFFFFFFFFFFFFE487ED5110B4611A62633145C06E0E68" +
                                      @"948127044533E63A0105DF531D89CD9128A5043CC71A026E" +
                                      @"F7CA8CD9E69D218D98158536F92F8A1BA7F09AB6B6A8E122" +
                                      @"F242DABB312F3F637A262174D31BF6B585FFAE5B7A035BF6" +
                                      @"F71C35FDAD44CFD2D74F9208BE258FF324943328F6722D9E" +
                                      @"E1003E5C50B1DF82CC6D241B0E2AE9CD348B1FD47E9267AF" +
                                      @"C1B2AE91EE51D6CB0E3179AB1042A95DCF6A9483B84B4B36" +
                                      @"B3861AA7255E4C0278BA36046511B993FFFFFFFFFFFFFFFF";




                // new BigInteger(string, 16) reads each string as hexadecimal digits.
                PRIME_MODULO = new BigInteger(PRIME_STR, 16);
                GENERATOR = BigInteger.ValueOf(2L);
                SM_MODULO = new BigInteger(SM_PRIME_STR, 16);
                PRIME_MODULO_MINUS_2 = new BigInteger(PRIME_STR_MINUS_2, 16);  
                // Set last, so an exception in any parse above leaves the flag false and the next
                // getter call retries the whole setup.
                _is_modulo_values_set = true;
            }

           
        }
    }
}
