/*
 * Holds one form definition as a protobuf-net contract and turns it into bytes or Base64 text and
 * back. Only the fields tagged 1 to 7 go into the serialized bytes; PrimaryKey and the two cache
 * fields stay local. Some constructors take values directly, and others rebuild an instance by
 * deserializing a buffer and copying its fields across. The Base64 constructor keeps the data only
 * when the stored signature matches an HMAC-SHA256 recomputed from the form id and definition.
 * SerializedBuffer and String64Buffer build the outgoing encodings on demand.
 */
using System;
using System.IO;
using System.Xml.Schema;
using System.Collections.Generic;

using ProtoBuf;

using TALVAVAN.Utilities;

namespace TALVAVAN.ProtoBuffers
{
	[ProtoContract]
	public class FormDefinitionBuf : IDisposable
	{
		/// <summary>
		/// Local row key, -1 unless a constructor sets it; it has no ProtoMember tag, so it is not
		/// serialized and a byte round trip does not carry it.
		/// </summary>
		public long PrimaryKey = -1;

		[ProtoMember(1)]
		string _form_id;

		[ProtoMember(2)]
		string _form_name;

		[ProtoMember(3)]
		string _form_def;

		/// <summary>
		/// Base64 HMAC-SHA256 of the definition, keyed by the form id. It is empty when either the
		/// id or the definition is null or empty, because ConvertToBytes then returns null and the
		/// hash helper returns null.
		/// </summary>
		[ProtoMember(4)]
		string DefSignature;

		[ProtoMember(5)]
		public string _form_date;

        [ProtoMember(6)]
        string _form_data_schema;

		[ProtoMember(7)]
		public List<FormDefinitionBuf> FormDefList;
        private string _string_64_buffer = string.Empty;
        private byte[] _serialized_buffer;

		public string FormDate
		{
			get{
				return _form_date;
			}
		}

		public string FormID
		{
			get { 
				return _form_id;
			}
		}

		public string FormName
		{
			get { 
				return _form_name;
			}
		}

		public string FormDef
		{
			get { 
				return _form_def;
			}
		}

        public string FormDataSchema
        {
            get { 
                return _form_data_schema;
            }
        }

		public byte[] SerializedBuffer
		{
			get{
				// The buffer is built once and cached, and later reads return it unchanged while
				// it is non-empty. If serialization fails, the null result is not cached and the
				// next read tries again.
				if (!Utility.IsBufferValid(_serialized_buffer))
				{
					_serialized_buffer = Serialize(this);
				}

				return _serialized_buffer;
			}
		}

		public string String64Buffer
		{
			get{
				// Re-encodes on every read while the buffer is valid; if serialization fails, the
				// last text stored here (initially empty) is returned.
				if (Utility.IsBufferValid(SerializedBuffer))
				{
					_string_64_buffer = Utility.GetString64(SerializedBuffer);
				}

				return _string_64_buffer;
			}
		}

		public FormDefinitionBuf(){ }

		public FormDefinitionBuf(string form_id, string form_name)
		{
			if (string.IsNullOrEmpty(form_id) || string.IsNullOrEmpty(form_name))
			{
				return;
			}

			_form_id = form_id;
            _form_name = form_name;
		}

		public FormDefinitionBuf(string form_id, string form_name, string form_def)
		{
			if (string.IsNullOrEmpty(form_id) || string.IsNullOrEmpty(form_name) || string.IsNullOrEmpty(form_def))
			{
				return;
			}
			_form_id = form_id;
            _form_name = form_name;
            _form_def = form_def;
		}

		public FormDefinitionBuf(long pry_key, string form_id, string form_name, string form_date, string form_def = null)
		{
			if (string.IsNullOrEmpty(form_id))
			{
				return;
			}
			PrimaryKey = pry_key;
			_form_id = form_id;
			_form_def = form_def;
			_form_name = form_name;
			_form_date = form_date;
			// The Base64 constructor checks the signature against this same calculation, so both
			// must use the same id and definition bytes. For example, an empty form_def gives null
			// bytes, a null hash and an empty signature.
			DefSignature = Utility.GetString64(Utility.SHA256GetKeyedHash(Utility.ConvertToBytes(_form_id), Utility.ConvertToBytes(_form_def)));
		}

        public FormDefinitionBuf(string form_id, string form_name, string form_def, string form_data_schema)
		{
			if (string.IsNullOrEmpty(form_id))
			{
				return;
			}

			_form_id = form_id;
            _form_def = form_def;
            _form_data_schema = form_data_schema;
			_form_name = form_name;
		}

		public FormDefinitionBuf(long pry_key, string form_id, string string_64_def)
		{
			if (string.IsNullOrEmpty(string_64_def))
			{
				return;
			}

			// The text must be Base64 of a serialized instance; bad text or bad bytes give null,
			// and this instance stays empty with PrimaryKey -1.
			FormDefinitionBuf temp_form_def_buf = DeSerialize(Utility.GetByte64(string_64_def));
			if (temp_form_def_buf == null)
			{
				return;
			}

			DefSignature = Utility.GetString64(Utility.SHA256GetKeyedHash(Utility.ConvertToBytes(temp_form_def_buf._form_id), Utility.ConvertToBytes(temp_form_def_buf._form_def)));
			if (string.IsNullOrEmpty(DefSignature))
			{
				return;
			}

			// Fields are copied only when the stored signature equals the recomputed one, so a
			// changed id or definition leaves the instance empty.
			if (!DefSignature.Equals(temp_form_def_buf.DefSignature))
			{
				return;
			}

			PrimaryKey = pry_key;
			_form_id = temp_form_def_buf._form_id;
			_form_name = temp_form_def_buf._form_name;
			_form_def = temp_form_def_buf._form_def;
			_form_date = temp_form_def_buf._form_date;
		}

		public FormDefinitionBuf(byte[] buffer)
		{
			FormDefinitionBuf temp_form_def_buf = DeSerialize(buffer);
			if (temp_form_def_buf == null)
				return;
			_form_id = temp_form_def_buf._form_id;
			_form_def = temp_form_def_buf._form_def;
			_form_data_schema = temp_form_def_buf._form_data_schema;
			_form_name = temp_form_def_buf._form_name;
			_form_date = temp_form_def_buf._form_date;
			DefSignature = temp_form_def_buf.DefSignature;

			if (temp_form_def_buf.FormDefList != null)
			{
				// A new list is made, but the definitions in it are the same objects as in the
				// deserialized copy.
				FormDefList = new List<FormDefinitionBuf>(temp_form_def_buf.FormDefList);
			}
		}

		byte[] Serialize(FormDefinitionBuf to_serialize)
		{
			if (to_serialize == null) return null;

			byte[] serialized_buffer = null;
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					Serializer.Serialize(ms, to_serialize);
					// GetBuffer returns the whole internal array, which can be longer than the
					// data, so only the first Position bytes are copied.
					serialized_buffer = new byte[ms.Position];
					Array.Copy(ms.GetBuffer(), serialized_buffer, serialized_buffer.Length);
				}
			}
			catch
			{
				serialized_buffer = null;
			}

			return serialized_buffer;
		}

		FormDefinitionBuf DeSerialize(byte[] serialized_buffer)
		{
			if (!Utility.IsBufferValid(serialized_buffer)) return null;
			FormDefinitionBuf form_def_buf = null;

			try
			{
				using (MemoryStream ms = new MemoryStream(serialized_buffer))
				{
					form_def_buf = Serializer.Deserialize<FormDefinitionBuf>(ms);
				}
			}
			catch
			{
				form_def_buf = null;
			}

			return form_def_buf;
		}

		public static FormDefinitionBuf Copy(FormDefinitionBuf form_def_buf)
		{
			if(form_def_buf == null) return null;
			// Goes through the signing constructor, so the signature is recomputed from the id and
			// definition, not copied. With an empty FormID that constructor returns early, but the
			// initializer below still sets the schema and the list.
			return new FormDefinitionBuf(form_def_buf.PrimaryKey, 
				                         form_def_buf.FormID, 
				                         form_def_buf.FormName,
				                         form_def_buf.FormDate,
				                         form_def_buf.FormDef)
			{
				_form_data_schema = form_def_buf._form_data_schema,
				FormDefList = form_def_buf.FormDefList == null ? null : new List<FormDefinitionBuf>(form_def_buf.FormDefList)
			};
		}

		public override string ToString()
		{
			return "[ Primary Key:" + this.PrimaryKey.ToString() +
				" Form ID:" + (!string.IsNullOrEmpty(this.FormID) ? this.FormID : string.Empty) +
				"  Form Name:" + (!string.IsNullOrEmpty(this.FormName) ? this.FormName : string.Empty) +
				"  Form Def:" + (!string.IsNullOrEmpty(this.FormDef) ? this.FormDef : string.Empty) +
				" Form Date:" + (!string.IsNullOrEmpty(this.FormDate) ? this.FormDate : string.Empty) + "]";
		}

		public void Dispose()
		{
		}
	}
}
