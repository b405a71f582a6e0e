/*
 * Static helpers shared across the app: storage paths under the external storage root, file copy,
 * save, delete and write, a bitmap cache keyed by screen index, number and date packing, logging,
 * and BouncyCastle SHA-256 and HMAC-SHA256 helpers with Base64 conversion. The directory
 * properties only build paths, and SetAppDirectories creates the folders on disk. Most helpers
 * answer null or empty input with false, null or an empty string, and they log failures instead of
 * throwing. The file also holds a view holder and a page listener that skips form screens while
 * the user swipes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Xml.Schema;
using System.IO;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Android.Util;

using TALVAVAN.Managers;
using TALVAVAN.Fragments;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.IO;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Asn1.Nist;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Asn1.EdEC;
using Org.BouncyCastle.Crypto.EC;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Security.Certificates;
using Org.BouncyCastle.Cms;

using TALVAVAN.DBUtilities;
using FormEngine;
using ZXing.Mobile;
using ZXing;
using Android.Support.V4.View;
using TALVAVAN.ProtoBuffers;

namespace TALVAVAN.Utilities
{
	public class Utility
	{
		public static List<String> RedirectSockets = null;
		public static int PROXY_SERVER_PORT = 5000;
		public static int IDLE_SESSION_TIME_OUT = 600;
		public static bool IsClientAuthenticationRequired = true;
		static List<COMPRESSION> _supported_schemes = null;
		static List<AUTH_MECHANISM> _authentication_mechanisms = null;
		public static string DisplayLanguage;
		/// <summary>
		/// The first character must be a letter, because it is a word character that is not a digit
		/// or underscore. At least one digit must follow it, and the total length is 8 to 256
		/// characters, all word characters or !@#$%.
		/// </summary>
		public const string PasswordRegEx = @"^(?=[^\d_].*?\d)\w(\w|[!@#$%]){7,255}$";
		public const string INTENT_EXTRA_SCREEN_INDEX = "screen_index";
		public const string INTENT_EXTRA_PARENT_SCREEN_INDEX = "parent_screen_index";
		public const string INTENT_EXTRA_IS_COMPLETE = "is_complete";
		public const string INTENT_EXTRA_OUT = "out_activity";
		public const string INTENT_EXTRA_IS_CONN_MGR = "is_conn_mgr";
		public static bool IsSlideTransitionEnabled = false;
		public const int IS_BACKUP = 1;
		public const int IS_UPLOAD = 2;
		public const string BUNDLE_IS_ERROR_VIEW = "is_error_view";
		public const string BUNDLE_IS_LOC_SEARCHING = "is_location_search";
		public const string BUNDLE_IS_CALLBACK_EXIST = "is_callback_exist";
		public const string BUNDLE_IS_SAVE_EXIT = "is_save_eixt";
		public const string BUNDLE_STATUS_TEXT = "status_text";
		public const string BUNDLE_MENU_ITEM = "menu_item";
		public const int AsyncCreateRepeat = 1;
		public const int AsyncSaveRepeat = 2;
		public const int SCROLL_STATE_IDLE = 0;
		public const int SCROLL_STATE_DRAGGING = 1;
		public const int SCROLL_STATE_SETTLING = 2;

		public static DBHelper DBhelper;
		public static AsyncTaskManager AsyncMgr;
		public static List<FormDefinitionBuf> FormDefHolder;
		public static Action ActionParent = null;
		public static Action ActionChild = null;

		//File Dir and Path static functions==========================================================
		private static string _log_file_name = "TALVAVAN.log";
		private static Java.IO.File _attachements_dir;
		static Java.IO.File _log_dir;
		static Java.IO.File _backup_dir;
		static Java.IO.File _database_dir;
		static Java.IO.File _app_dir;
		static Dictionary<int, Bitmap> _bitmap_holder;
		static Random _random = null;
		static string _database_path = string.Empty;

		/// <summary>
		/// Each directory property builds its path once under AppDir and caches it; it does not
		/// create the folder.
		/// </summary>
		public static Java.IO.File AttachmentsDir
		{
			get
			{
				if (_attachements_dir == null)
				{
					_attachements_dir = new Java.IO.File(AppDir, "Attachement");
				}
				return _attachements_dir;
			}
		}

		public static Java.IO.File LogDir
		{
			get
			{
				if (_log_dir == null)
				{
					_log_dir = new Java.IO.File(AppDir, "Log");
				}
				return _log_dir;
			}
		}

		public static Java.IO.File BackupDir
		{
			get
			{
				if (_backup_dir == null)
				{
					_backup_dir = new Java.IO.File(AppDir, "Backup");
				}
				return _backup_dir;
			}
		}

		public static Java.IO.File DatabaseDir
		{
			get
			{
				if (_database_dir == null)
				{
					_database_dir = new Java.IO.File(AppDir, "Database");
				}
				return _database_dir;
			}
		}

		public static string DatabasePath
		{
			get
			{
				// On failure the path stays empty, so the next read tries again instead of caching
				// the error.
				if (string.IsNullOrEmpty(_database_path))
				{
					try
					{
						_database_path = new Java.IO.File(DatabaseDir, "talvavan.sqlite").Path;
					}
					catch (Exception ex)
					{
						_database_path = string.Empty;
						Log("DatabasePath: " + ex.ToString());
					}
				}
				return _database_path;
			}
		}

		public static Java.IO.File AppDir
		{
			get
			{
				if (_app_dir == null)
				{
					_app_dir = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, "TalvavanMobile");
				}

				return _app_dir;
			}
		}

		public static void SetAppDirectories()
		{
			// AppDir is created first. Mkdirs would also create parents, but this order keeps each
			// existence check simple.
			if (!AppDir.Exists()) AppDir.Mkdirs();
			if (!DatabaseDir.Exists()) DatabaseDir.Mkdirs();
			if (!AttachmentsDir.Exists()) AttachmentsDir.Mkdirs();
			if (!LogDir.Exists()) LogDir.Mkdirs();
			if (!BackupDir.Exists()) BackupDir.Mkdirs();
		}

		//static functions files save and read and delete
		public static bool IsCopyImage(string source_file_path, string destination_file_path)
		{
			bool is_saved = false;
			Java.IO.InputStream the_input = null;
			Java.IO.OutputStream the_output = null;
			try
			{
				//source file path
				Java.IO.File source_file = new Java.IO.File(source_file_path);
				Java.IO.File destination_file = new Java.IO.File(destination_file_path);
				the_input = new Java.IO.FileInputStream(source_file);
				the_output = new Java.IO.FileOutputStream(destination_file);
				// Copies in 1 KB chunks until Read returns no more bytes; the method works for any
				// file, not only images.
				byte[] buffer = new byte[1024];
				int size_read;
				while ((size_read = the_input.Read(buffer)) > 0)
				{
					the_output.Write(buffer, 0, size_read);
				}
				the_input.Close();
				the_output.Close();
				is_saved = true;
			}
			catch (Exception ex)
			{
				is_saved = false;
				Utility.Log("IsCopyImage: " + ex.ToString());
			}
			finally
			{
				// The streams are also closed here, so they are released when an exception skips
				// the closes in the try block.
				if (the_input != null) the_input.Close();
				if (the_output != null) the_output.Close();
			}
			return is_saved;
		}

		public static string IsSaveBitmapAsJpeg(Bitmap image_bitmap, string file_name, Java.IO.File destination_dir)
		{
			if (image_bitmap == null) return string.Empty;
			if (destination_dir == null) return string.Empty;
			if (string.IsNullOrEmpty(file_name)) file_name = string.Format("{0}_{1}", "file", Guid.NewGuid());
			string[] parts = file_name.Split('.');
			// The extension check is case-sensitive. For example, "photo" becomes "photo.jpeg",
			// "photo.jpg" is kept, and "photo.JPG" becomes "photo.JPG.jpeg".
			if (!(parts.Length > 1 && (parts[parts.Length - 1].Equals("jpeg") || parts[parts.Length - 1].Equals("jpg"))))
			{
				file_name += ".jpeg";
			}
			try
			{
				if (!destination_dir.Exists()) destination_dir.Mkdirs();
				using (var stream = new FileStream(System.IO.Path.Combine(destination_dir.Path, file_name), FileMode.Create))
				{
					image_bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
					stream.Close();
				}
			}
			catch (Exception ex)
			{
				Utility.Log("IsSaveBitmapAsJpeg: " + ex.ToString());
				file_name = string.Empty;
			}

			// Returns the final file name with its extension, or an empty string on failure, so
			// callers can store the name they get back.
			return file_name;
		}

		public static string IsSaveBitmapAsPng(Bitmap image_bitmap, string file_name, Java.IO.File destination_dir)
		{
			if (image_bitmap == null) return string.Empty;
			if (destination_dir == null) return string.Empty;
			if (string.IsNullOrEmpty(file_name)) file_name = string.Format("{0}_{1}", "file", Guid.NewGuid());
			string[] parts = file_name.Split('.');
			if (!(parts.Length > 1 && parts[parts.Length - 1].Equals("png")))
			{
				file_name += ".png";
			}
			try
			{
				if (!destination_dir.Exists()) destination_dir.Mkdirs();
				using (var stream = new FileStream(System.IO.Path.Combine(destination_dir.Path, file_name), FileMode.Create))
				{
					image_bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
					stream.Close();
				}
			}
			catch (Exception ex)
			{
				file_name = string.Empty;
				Utility.Log("IsSaveBitmapAsPng: " + ex.ToString());
			}

			return file_name;
		}

		public static bool DeleteFile(Java.IO.File destination_dir, string file_name)
		{
			if (string.IsNullOrEmpty(file_name)) return false;
			bool is_succeed = false;

			try
			{
				var path = System.IO.Path.Combine(destination_dir.Path, file_name);
				// A missing file also counts as success, because only an exception makes this
				// method return false.
				if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
				is_succeed = true;
			}
			catch (Exception ex)
			{
				is_succeed = false;
				Utility.Log("DeleteFileAttachement: " + ex.ToString());
			}
			return is_succeed;
		}

		public static bool DeleteFileList(Java.IO.File destination_dir, List<string> file_list)
		{
			if (file_list == null || file_list.Count < 1)
				return false;
			bool is_succeed = false;

			try
			{
				is_succeed = true;
				foreach(string file_name in file_list)
				{
					// DeleteFile is called before the && check, so every file is still tried after
					// a failure, and the result is true only if all of them succeeded.
					is_succeed = DeleteFile(destination_dir, file_name) && is_succeed;
				}
			}
			catch (Exception ex)
			{
				Utility.Log("DeleteFileList: " + ex.ToString());
				is_succeed = false;
			}
			return is_succeed;
		}

		public static bool WriteToDisk(Java.IO.File destination_dir, string file_name, string file_data, string file_extention)
		{
			if (destination_dir == null || string.IsNullOrEmpty(file_name) || string.IsNullOrEmpty(file_data))
				return false;
			bool is_succeed = false;

			try
			{
				var path = System.IO.Path.Combine(destination_dir.Path, file_name);
				// When the target exists, a random number from 1000 to 999999 is appended to the
				// base name before the extension. For example, an existing "report.txt" leads to a
				// name such as "report48213.txt".
				if (System.IO.File.Exists(string.IsNullOrEmpty(file_extention) ? path : path + "." + file_extention))
					path = System.IO.Path.Combine(destination_dir.Path, file_name + NextInt(1000, 1000000).ToString());
				if (!string.IsNullOrEmpty(file_extention))
					path = path + "." + file_extention;
				System.IO.File.WriteAllText(path, file_data);
				is_succeed = true;
			}
			catch (Exception ex)
			{
				Utility.Log("WriteToFile: " + ex.ToString());
				is_succeed = false;
			}

			return is_succeed;
		}

		//Bitmap static functions for hold bitmpas without saving to disk===============================
		public static void SetBitmapInHolder(int screen_index, Bitmap bitmap)
		{
			if (screen_index < 0 || bitmap == null) return;
			if (_bitmap_holder == null) _bitmap_holder = new Dictionary<int, Bitmap>();
			// A bitmap already stored for this index is recycled before the new one is stored, so
			// replaced bitmaps release their pixel memory.
			if (_bitmap_holder.ContainsKey(screen_index))
			{
				RemoveBitmapInHolder(screen_index);//clear old bitmap first
			}
			_bitmap_holder.Add(screen_index, bitmap);
		}

		public static void RemoveBitmapInHolder(int screen_index)
		{
			if (screen_index < 0 || _bitmap_holder == null || _bitmap_holder.Count < 1 || !_bitmap_holder.ContainsKey(screen_index))
				return;
				
			try{
				// The bitmap is recycled before removal, so callers must not keep using a bitmap
				// once it leaves the cache.
				_bitmap_holder[screen_index].Recycle();
				_bitmap_holder.Remove(screen_index);
			}
			catch(Exception ex){
				Utility.Log("RemoveBitmapInHolder: "+ ex.ToString());
			}
		}

		public static Bitmap GetBitmapInHolder(int screen_index)
		{
			if (screen_index < 0 || _bitmap_holder == null || _bitmap_holder.Count < 1 || !_bitmap_holder.ContainsKey(screen_index))
				return null;

			return _bitmap_holder[screen_index];
		}

		public static void PurgeBitmapHolder()
		{
			if (_bitmap_holder == null || _bitmap_holder.Count < 1) return;
			// Every cached bitmap is recycled before the dictionary is cleared.
			for (int i = 0; i < _bitmap_holder.Count; i++)
			{
				_bitmap_holder.ElementAt(i).Value.Recycle();
			}
			_bitmap_holder.Clear();
		}

		//utility
		public static string GetGuid()
		{
			return System.Guid.NewGuid().ToString();
		}

		public static int NextInt(int minValue, int maxValue)
		{
			if (_random == null) _random = new Random();
			return _random.Next(minValue, maxValue);
		}

		public static int CreateViewID(int option_index, int option_label_index)
		{
			// Packs both indexes into one id. The option index goes above bit 16, bit 15 is set as
			// a marker, and the label index sits in the low 15 bits. For example, option 2 and
			// label 5 give 131072 + 32768 + 5 = 163845.
			int option_shift = 1 << 15;
			int option_data_index = option_shift + option_label_index;
			return ((option_index << 16) + option_data_index);
		}

		public static void ResolveViewID(int view_id, ref int option_index, ref int option_label_index)
		{
			int label_mask = (1 << 16) - 1;
			option_index = view_id >> 16;
			// Reverses CreateViewID by masking the low 16 bits and then dropping the bit 15
			// marker. For example, 163845 gives option 163845 >> 16 = 2 and label 32773 & 0x7FFF =
			// 5. Label indexes above 32767 do not survive the round trip.
			option_label_index = (view_id & label_mask) & 0x7FFF;
		}

		public static string DecimalToString(double decimal_value, int decimal_places)
		{
			string result = string.Empty;
			try
			{
				// Math.Round defaults to rounding halves to even, so 2.5 with 0 places gives "2".
				// ToString follows the current culture.
				result = Math.Round(decimal_value, decimal_places).ToString();
			}
#pragma warning disable RECS0022 // A catch clause that catches System.Exception and has an empty body
			catch
			{
				result = string.Empty;
			}
#pragma warning restore RECS0022 // A catch clause that catches System.Exception and has an empty body

			return result;
		}

		public static string DecimalToString(double? decimal_value, int decimal_places)
		{
			string result = string.Empty;
			try
			{
				// A null value throws when .Value is read, and the catch turns that into an empty
				// string.
				result = Math.Round(decimal_value.Value, decimal_places).ToString();
			}
#pragma warning disable RECS0022 // A catch clause that catches System.Exception and has an empty body
			catch
			{
				result = string.Empty;
			}
#pragma warning restore RECS0022 // A catch clause that catches System.Exception and has an empty body

			return result;
		}

		public static int GetPercentage(int count, int total)
		{
			if (count < 1) return 0;
			// Drops any fraction, so 1 of 3 gives 33. Zero or negative counts return 0 before the
			// division.
			return (int)Math.Floor(((double)count / (double)total) * 100);
		}

		public static void ToastLong(string toast_message)
		{
			Toast toast = Toast.MakeText(Android.App.Application.Context, toast_message, ToastLength.Long);
			toast.SetGravity(GravityFlags.Center, 0, 0);
			toast.Show();
		}

		public static void ToastShort(string toast_message)
		{
			Toast toast = Toast.MakeText(Android.App.Application.Context, toast_message, ToastLength.Short);
			toast.SetGravity(GravityFlags.Center, 0, 0);
			toast.Show();
		}

		public static void Log(string log_text)
		{
			string log = "-----------------------------------------" + System.Environment.NewLine;
			log += log_text;
			log += System.Environment.NewLine + "-----------------------------------------";

			Android.Util.Log.Info("CCAapp", log);

			// Every message goes to the Android log, and it is also written to the file only when
			// the "logPref" preference is true.
			bool isSet = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetBoolean("logPref", false);
			if (isSet)
			{
				WriteLogToFile(log_text);
			}
		}

		private static void WriteLogToFile(string log_text)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				var log_file_path = System.IO.Path.Combine(LogDir.Path, _log_file_name);
				DateTime log_time = DateTime.UtcNow;
				sb.Append("                     ").Append(log_time).Append("                     ").Append(System.Environment.NewLine);
				sb.Append("------------------------------------------------------------------------").Append(System.Environment.NewLine);
				sb.Append(log_text).Append(System.Environment.NewLine);
				sb.Append("------------------------------------------------------------------------").Append(System.Environment.NewLine);

				// The entry is stamped with UTC time. Any error while writing is ignored, so a
				// logging failure cannot break the caller.
				if (!System.IO.File.Exists(log_file_path))
				{
					System.IO.File.WriteAllText(log_file_path, sb.ToString());
				}
				else
				{
					System.IO.File.AppendAllText(log_file_path, sb.ToString());
				}
			}
			catch
			{
			}
		}

		public static long? GetDateInt(long? year, long? month, long? day)
		{
			// Packs the date as year*10000 + month*100 + day, so year 12, month 3, day 7 give
			// 120307. Any null part makes the result null.
			long? year_int = 10000 * year;
			long? month_int = 100 * month;
			long? year_month_int;
			if (year_int.HasValue && month_int.HasValue)
			{
				year_month_int = year_int + month_int;
			}
			else
			{
				year_month_int = null;
			}

			long? day_int = 1 * day;
			if (year_month_int.HasValue && day_int.HasValue)
			{
				return year_month_int.Value + day_int.Value;
			}

			return null;
		}

		public static long? GetTimeInt(long? hour, long? minutes, long? seconds)
		{
			// Uses the same packing as dates: 9 h 5 min 30 s give 90530.
			long? hour_int = 10000 * hour;
			long? minutes_int = 100 * minutes;
			long? hour_minutes_int;
			if (hour_int.HasValue && minutes_int.HasValue)
			{
				hour_minutes_int = hour_int + minutes_int;
			}
			else
			{
				hour_minutes_int = null;
			}

			long? seconds_int = 1 * seconds;
			if (hour_minutes_int.HasValue && seconds_int.HasValue)
			{
				return hour_minutes_int.Value + seconds_int.Value;
			}

			return null;
		}

		public static long?[] SplitString(string string_to_split, char seperator)
		{
			if (string.IsNullOrEmpty(string_to_split)) return null;

			long?[] longs_array = null;
			string[] strings_array = string_to_split.Split(seperator);
			try
			{
				longs_array = new long?[strings_array.Length];
				long temp_long = -1;
				for (int x = 0; x < strings_array.Length; x++)
				{
					temp_long = -1;
					// Entries that do not parse stay null, so "1,x,3" split on ',' gives [1, null,
					// 3] and keeps its positions.
					if (long.TryParse(strings_array[x], out temp_long))
					{
						longs_array[x] = temp_long;
					}
				}
			}
			catch
			{
				longs_array = null;
			}

			return longs_array;
		}

		public static bool IsBufferValid(byte[] buffer)
		{
			if (buffer == null || buffer.Length < 1) return false;
			return true;
		}

		public static byte[] SHA256GetHash(byte[] buffer)
		{
			if (!IsBufferValid(buffer)) return null;

			byte[] hash = null;
			try
			{
				Org.BouncyCastle.Crypto.Digests.Sha256Digest digest = new Org.BouncyCastle.Crypto.Digests.Sha256Digest();
				digest.BlockUpdate(buffer, 0, buffer.Length);
				hash = new byte[digest.GetDigestSize()];
				digest.DoFinal(hash, 0);
			}
			catch
			{
				hash = null;
			}

			return hash;
		}

		public static byte[] SHA256GetKeyedHash(byte[] key, byte[] byte_array)
		{
			// Both inputs must be non-empty. The key goes into HMAC-SHA256 and the result is
			// always 32 bytes; null is returned on empty input or on any error.
			if (key == null || key.Length == 0) return null;
			if (byte_array == null || byte_array.Length == 0) return null;

			byte[] keyed_hash = null;
			try
			{
				Org.BouncyCastle.Crypto.Macs.HMac hmac = new Org.BouncyCastle.Crypto.Macs.HMac(new Org.BouncyCastle.Crypto.Digests.Sha256Digest());
				Org.BouncyCastle.Crypto.ICipherParameters secret = new KeyParameter(key);

				keyed_hash = new byte[hmac.GetMacSize()];
				hmac.Init(secret);
				hmac.BlockUpdate(byte_array, 0, byte_array.Length);
				hmac.DoFinal(keyed_hash, 0);
			}
			catch
			{
				keyed_hash = null;
			}

			return keyed_hash;
		}

		public static string GetString64(byte[] buffer)
		{
			if (!IsBufferValid(buffer)) return string.Empty;
			string string_64_encoding = string.Empty;
			try
			{
				string_64_encoding = System.Convert.ToBase64String(buffer);
			}
			catch
			{
				string_64_encoding = string.Empty;
			}

			return string_64_encoding;
		}

		public static byte[] GetByte64(string string_64)
		{
			if (string.IsNullOrEmpty(string_64)) return null;
			byte[] byte_64_encoding = null;
			try
			{
				byte_64_encoding = System.Convert.FromBase64String(string_64);
			}
			catch
			{
				byte_64_encoding = null;
			}

			return byte_64_encoding;
		}

		//form signature
		public static string GetBufferSignature(byte[] buffer)
		{
			if (!IsBufferValid(buffer)) return null;
			// The signature is the Base64 SHA-256 of the buffer. It is null for an invalid buffer,
			// but an empty string if hashing fails.
			return GetString64(SHA256GetHash(buffer));
		}

		public static string GetSaltedPassword(string user_name, string password_plain)
		{
			if (string.IsNullOrEmpty(user_name)) throw new ArgumentException("GetSaltedPassword: The user name cannot be null");
			if (string.IsNullOrEmpty(password_plain)) throw new ArgumentException("GetSaltedPassword: The plain password cannot be null");

			// The user name, as UTF-8, is the HMAC key over the password, so the same password
			// gives different values for different users.
			byte[] salt = System.Text.Encoding.UTF8.GetBytes(user_name);
			byte[] password_buffer = System.Text.Encoding.UTF8.GetBytes(password_plain);

			return GetString64(SHA256GetKeyedHash(salt, password_buffer));
		}

		public static byte[] ConvertToBytes(string to_convert)
		{
			if (string.IsNullOrEmpty(to_convert)) return null;
			return System.Text.Encoding.UTF8.GetBytes(to_convert);
		}

		public static string ConvertToString(byte[] buffer)
		{
			if (!IsBufferValid(buffer)) return null;
			return System.Text.Encoding.UTF8.GetString(buffer);
		}

		public static List<ServiceMessageBuf> CopyServiceMessage(List<ServiceMessageBuf> service_message_buf_list)
		{

			if (service_message_buf_list == null || service_message_buf_list.Count < 0) return null;
			List<ServiceMessageBuf> service_message_list = new List<ServiceMessageBuf>();
			ServiceMessageBuf service_message = null;
			foreach (ServiceMessageBuf service_message_buf in service_message_buf_list)
			{
				// Each message is rebuilt from its text, entry date and expiry date, so the new
				// list holds new message objects. An empty input gives an empty list.
				service_message = new ServiceMessageBuf(service_message_buf.MessageText, service_message_buf.MessageEntryDate, service_message_buf.MessageExpiryDate);
				service_message_list.Add(service_message);
			}

			return service_message_list;
		}

		public static double NextDouble(double minValue, double maxValue)
		{
			if (_random == null) _random = new Random();
			// Scales NextDouble's result, which is in [0, 1), into [minValue, maxValue).
			return _random.NextDouble() * (maxValue - minValue) + minValue;
		}
	}

	public class ViewHolder : Java.Lang.Object
	{
		public TextView OptionTextView;
		public CheckBox OptionCheckBox;
		public EditText EditTextView;
		public RadioGroup RadioButtonsGroup;
		public Android.Views.View ViewButtonsGroup;
	}

	public class ViewPagerListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
	{
		private FormViewPager _view_pager;
		private int _current_screen_index;
		private int _previous_screen_index = -1;
		private int _parent_screen_index = -1;

		public ViewPagerListener(int parent_screen_index, FormViewPager view_pager)
		{
			_view_pager = view_pager;
			_previous_screen_index = -1;
			_current_screen_index = 0;
			_parent_screen_index = parent_screen_index;
		}

		public void OnPageScrollStateChanged(int page_scroll_state)
		{
			//not really interested in the event yet
		}

		public void OnPageScrolled(int index, float position_offset, int position_offset_pixels)
		{
			//not really interested in the event yet
		}

		public void OnPageSelected(int index)
		{
			// The previous index is saved before the current one is replaced, so DoScreenSkip can
			// tell which way the user swiped.
			_previous_screen_index = _current_screen_index;
			_current_screen_index = index;

			DoScreenSkip();
		}

		private void DoScreenSkip()
		{
			// Start and end screens are never skipped.
			if (GetFormScreenManager().FormScreenList[_current_screen_index].WidgetType.Equals("formStart") || GetFormScreenManager().FormScreenList[_current_screen_index].WidgetType.Equals("formEnd"))
				return;
			if (GetFormScreenManager().SkipScreen(_current_screen_index))
			{
				// Moves one more step in the swipe direction. That selects a new page and runs
				// this handler again, so several skipped screens in a row are passed one at a
				// time.
				if (_current_screen_index < _previous_screen_index)
				//if swipe left
				{
					_view_pager.SetCurrentItem((_current_screen_index - 1), true);
				}
				else if (_current_screen_index > _previous_screen_index)//if swipe right
				{
					_view_pager.SetCurrentItem((_current_screen_index + 1), true);
				}
			}
		}

		private FormScreenManager GetFormScreenManager()
		{
			// A parent index of 0 or more means this pager shows a nested form, so the child
			// screen manager stored on that parent screen is used.
			if (_parent_screen_index > -1)
				return DBManager.FormManagerScreen.FormScreenList[_parent_screen_index].FormManagerScreen;
			return DBManager.FormManagerScreen;
		}
	}
}
