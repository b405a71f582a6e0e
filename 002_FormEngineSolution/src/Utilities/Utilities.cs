using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Globalization;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using JsonEngine;

namespace FormEngine
{
    namespace Utilities
    {
        /// <summary>
        /// Locations of the form key pair and of the dump and store directories. DecryptToExcel is
        /// a plain field rather than a property, and it starts as false.
        /// </summary>
        public class FormDataParameters
        {
            public string FormPublicKeyUri { get; set; }
            public string FormPrivateKeyUri { get; set; }
            public string FormDataDumpDirUri { get; set; }
            public string FormStoreDirUri { get; set; }
            public bool DecryptToExcel = false;
        }

        public class FormDataDumpParameters
        {
            public string FormCryptDumpUri { get; set; }
            public string FormCryptSchemaUri { get; set; }
            public string FormDataSchemaUri { get; set; }
            public string FormDataDumpUri { get; set; }
        }

        /// <summary>
        /// Mostly static helpers for encoding, hashing and text cleanup. Only StartWatch and
        /// StopWatch use instance state.
        /// </summary>
        public class Utility
        {
            private Stopwatch _stop_watch;
            public JsonSchemaEngine SchemaEngine = new JsonSchemaEngine();
            public JsonInstanceEngine InstanceEngine = new JsonInstanceEngine();
 
            /// <summary>
            /// The delimeter used to join data records
            /// </summary>
            public const string ResultDelimeter = "<!!!>";

            /// <summary>
            /// Utilities
            /// </summary>
            /// <param name="log_text"></param>
            public static void Log(string log_text)
            {
                Console.WriteLine("Log Text: {0}", log_text);
            }

            /// <summary>
            /// Simple Sanity check on rawdata buffer
            /// </summary>
            /// <param name="buffer"></param>
            /// <returns></returns>
            public static bool IsBufferValid(byte[] buffer)
            {
                // Null and a zero-length array are both invalid, so the callers treat an empty
                // array the same as null.
                if ((buffer == null) ||(buffer.Length < 1))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Generates a V4 Guid
            /// </summary>
            /// <returns></returns>
            public static string GetGuid()
            {
                return System.Guid.NewGuid().ToString();
            }

            /// <summary>
            /// Encode binary (byte array) format of data to base 64 where
            /// there is uncertainty on the contents of the incoming buffer
            /// instead of fatally crushing over a shape mismatch it will
            /// instead return string empty if no 
            /// base 64 encoded data can be produced from the input buffer
            /// </summary>
            /// <param name="buffer"></param>
            /// <returns></returns>
            public static string GetString64(byte[] buffer)
            {
                if (! IsBufferValid(buffer))
                {
                    return string.Empty;
                }

                string string_64 = string.Empty;
                // Any failure gives string.Empty, so an empty result can mean either empty input
                // or a failed encode.
                try
                {
                    string_64 = Convert.ToBase64String(buffer);
                }
                catch
                {
                    string_64 = string.Empty;
                }
                return string_64;
            }
            /// <summary>
            /// Convert base 64 encoded string to the byte format where
            /// there is uncertainty on the contents of the incoming string 
            /// instead of fatally crushing over a shape mismatch it will
            /// instead return null if no 
            /// byte array can be produced from the input string
            /// </summary>
            /// <param name="string_64"></param>
            /// <returns></returns>
            public static byte[] GetByte64(string string_64)
            {
                // Null or empty input gives null rather than a zero-length array. A malformed
                // string also gives null, so callers cannot tell the two apart. A well-formed
                // four-character input such as "QUJD" yields three bytes.
                if (string.IsNullOrEmpty(string_64))
                {
                    return null;
                }
                byte[] buffer = null;
                try
                {
                    buffer = Convert.FromBase64String(string_64);
                }
                catch
                {
                    buffer = null;
                }
                return buffer;
            }

            /// <summary>
            /// Simple utility that uses BC SHA256 Library to generate a SHA256 hash for a
            /// given input value.  result mage with this method is the signaure of the input
            /// for data verification purpose
            /// </summary>
            /// <param name="key"></param>
            /// <param name="byte_array"></param>
            /// <returns></returns>
            public static byte[] SHA256GetKeyedHash(byte[] key, byte[] byte_array)
            {
                // This is HMAC-SHA256 keyed with key. An empty key or empty data returns null
                // without hashing.
                if ((key == null) || (key.Length == 0))
                {
                    return null;
                }

                if ((byte_array == null) || (byte_array.Length == 0))
                {
                    return null;
                }

                byte[] signature = null;
                try
                {
                    // A new HMac is built on every call, so no MAC state carries over between
                    // calls.
                    HMac hmac_sha256 = new HMac(new Sha256Digest());
                    ICipherParameters parameters = new KeyParameter(key);
                    // For SHA-256, GetMacSize is 32, so the signature is always 32 bytes.
                    signature = new byte[hmac_sha256.GetMacSize()];
                    // Init must run before BlockUpdate. DoFinal then writes the MAC at offset 0.
                    hmac_sha256.Init(parameters);
                    hmac_sha256.BlockUpdate(byte_array, 0, byte_array.Length);
                    hmac_sha256.DoFinal(signature, 0);
            
                }
                catch
                {
                    // An exception gives null, the same result as invalid input.
                    signature = null;
                }
                return signature;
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
                // An empty string gives null rather than a zero-length array, which matches how
                // IsBufferValid treats empty buffers.
                if (string.IsNullOrEmpty(to_convert))
                {
                    return null;
                }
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
                if (! IsBufferValid(buffer))
                {
                    return null;
                }
                // Encoding.UTF8 replaces invalid byte sequences with U+FFFD instead of throwing,
                // so any non-empty buffer yields a string.
                return Encoding.UTF8.GetString(buffer);
            }

            /// <summary>
            /// When the data records are being delimited a left delimeter is placed before 
            /// each delimiter value ({[,,)  Some data values get transformed to whatever
            /// their representation is in json.  If the original value contains an instance
            /// of the delimiter a sequence of // is plced before it by the source to 
            /// neutralize its effect.  However the target still has // and does not 
            /// perform the needed transformation.  This method is used to correct this
            /// </summary>
            /// <param name="escaped_text_string"></param>
            /// <param name="is_schema"></param>
            /// <returns></returns>
            public static string RemoveTokenEscape(string escaped_text_string, bool is_schema)
            {
                if (string.IsNullOrEmpty(escaped_text_string))
                {
                    return escaped_text_string;
                }
                string transformed_text = escaped_text_string;
                // Every Contains test reads the original input, so earlier replacements do not
                // change which later branches run. The ^ and $ characters are unescaped only for
                // schema text.
                if (escaped_text_string.Contains(@"\^") == true &&
                    is_schema == true)
                {
                    transformed_text = transformed_text.Replace(@"\^", @"^");
                }
                if (escaped_text_string.Contains(@"\$") == true &&
                    is_schema == true)
                {
                    transformed_text = transformed_text.Replace(@"\$", @"$");
                }

                // Schema text drops one backslash and data text drops two. For example, schema
                // "\{" becomes "{", and data "a\\{b" becomes "a{b". The brackets and the comma
                // below follow the same rule.
                if (escaped_text_string.Contains(@"\{") == true ||
                    escaped_text_string.Contains(@"\\{") == true)
                {
                   
                    if (is_schema == true)
                    {
                            transformed_text = transformed_text.Replace(@"\{", @"{");
                    }
                    else
                    {
                        transformed_text = transformed_text.Replace(@"\\{", @"{");
                    }
                    
                }

                if (escaped_text_string.Contains(@"\}") == true ||
                    escaped_text_string.Contains(@"\\}") == true)
                {                   
                    if (is_schema == true)
                    {
                            transformed_text = transformed_text.Replace(@"\}", @"}");
                    }
                    else
                    {
                        transformed_text = transformed_text.Replace(@"\\}", @"}");
                    }
                }

                if (escaped_text_string.Contains(@"\[") == true ||
                    escaped_text_string.Contains(@"\\[") == true)
                {                    
                    if (is_schema == true)
                    {
                            transformed_text = transformed_text.Replace(@"\[", @"[");
                    }
                    else
                    {
                        transformed_text = transformed_text.Replace(@"\\[", @"[");
                    }
                }

                if (escaped_text_string.Contains(@"\]") == true ||
                    escaped_text_string.Contains(@"\\]") == true)
                {
                   
                    if (is_schema == true)
                    {
                            transformed_text = transformed_text.Replace(@"\]", @"]");
                    }
                    else
                    {
                        transformed_text = transformed_text.Replace(@"\\]", @"]");
                    }
                }


                if (escaped_text_string.Contains(@"\,") == true ||
                    escaped_text_string.Contains(@"\\,") == true)
                {
                   if (is_schema == true)
                    {
                            transformed_text = transformed_text.Replace(@"\,", @",");
                    }
                    else
                    {
                        transformed_text = transformed_text.Replace(@"\\,", @",");
                    }
                }

                return transformed_text;
            }


            /// <summary>
            /// This method takes an array of strings and uses each one as a table name attribute
            /// for a field variable in JSON data represented in string format along with its value
            /// </summary>
            /// <param name="object_name"></param>
            /// <param name="record"></param>
            /// <returns></returns>
            public static string [] Decompose (string[] object_name, string record)
            {
                if (string.IsNullOrEmpty(record))
                {
                    return null;
                }
                // The delimiter "<!!!>" holds no regex metacharacters, so Regex.Split treats it
                // literally. Escapes are removed before the split.
                string[]owner_name_value = Regex.Split(RemoveTokenEscape(record, false), Utility.ResultDelimeter, RegexOptions.Compiled);
               
                // Each of the first object_name.Length fields gets its name and a colon as a
                // prefix. Names {"t1","t2"} with record "a<!!!>b" give {"t1:a","t2:b"}. The record
                // must split into at least as many fields as there are names. Any extra fields are
                // returned without a prefix.
                for (int i = 0 ; i < object_name.Length ; i++)
                {
                    owner_name_value[i] = object_name[i] + ":" + owner_name_value[i];
                }
                return owner_name_value;
            }

            /// <summary>
            /// Simple utility from MSDN basically just to continue getting filenames
            /// in a directory even if one or more or exceptions
            /// </summary>
            /// <param name="directory"></param>
            /// <returns></returns>
            public static string[] SafeGetFilesForDirectory(string directory)
            {
               
                try
                {
                    // Returns full paths of the files directly in the directory, not in
                    // subdirectories. A denied access gives an empty array.
                    return System.IO.Directory.GetFiles(directory);
                    
                }
                catch (UnauthorizedAccessException e)
                {
                    return new string[] { };
                }

               
            }

            /// <summary>
            /// A simple method to convert the date formatting used when the form data
            /// timestamp stamp was created to readable date string that can be presented
            /// on the user interface as a text view widget
            /// </summary>
            /// <param name="date_string"></param>
            /// <param name="date_format"></param>
            /// <returns></returns>
            public static string MakeDisplayDate(string date_string, string date_format)
            {
               // The input must match date_format exactly, and it is parsed with the invariant
               // culture. The output uses "dd MMM yyyy", and MMM takes the month abbreviation from
               // the current culture because ToString gets no culture.
               return DateTime.ParseExact(date_string, date_format, CultureInfo.InvariantCulture).ToString("dd MMM yyyy");
            }

            /// <summary>
            /// Performance measurement utilties
            /// </summary>
            public void StartWatch ()
            {
                // Each call replaces the stopwatch, so a running measurement is discarded.
                _stop_watch = new Stopwatch();
                _stop_watch.Start();
            }
            /// <summary>
            /// Generates stopwatch time elapsed info and displays it
            /// </summary>
            public string StopWatch()
            {
                // Calling StopWatch before any StartWatch returns an empty string.
                if (_stop_watch == null)
                {
                    return string.Empty;
                }
                _stop_watch.Stop();
                // These are the components of Elapsed, not totals: hours run 0-23, minutes and
                // seconds 0-59, and milliseconds 0-999. Stop does not reset the stopwatch, so a
                // second call reports the same time.
                return string.Format("{0} Day(s)   {1} Hour(s)  {2} Minute(s)  {3} Second(s)   {4} Milli seconds",
                                        _stop_watch.Elapsed.Days,
                                        _stop_watch.Elapsed.Hours,
                                        _stop_watch.Elapsed.Minutes,
                                        _stop_watch.Elapsed.Seconds,
                                        _stop_watch.Elapsed.Milliseconds);

            }
        }
    }
}
