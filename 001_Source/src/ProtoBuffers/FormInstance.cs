using System;
using System.Collections.Generic;
using ProtoBuf;
using TALVAVAN.Utilities;
using System.IO;
using System.Text;

namespace TALVAVAN.ProtoBuffers
{
        /// <summary>
        /// FormInstanceBuf: Is used to collect several form data within itself including the instance of the form
        /// It can contain information such as the form id, the name of the form definition the instance is based on
        /// when the instance was saved, etc.
        /// </summary>
        [ProtoContract]
        public class FormInstanceBuf : IDisposable
        {
                #region fields and properties
                /// <summary>
                /// Not a proto member, so it is never in the serialized buffer. Only constructor 2
                /// and Copy set it.
                /// </summary>
                public int IsComplete;

                /// <summary>
                /// Not serialized either. Constructor 1 stores the UTC date alone in the current
                /// culture's long date pattern, so the text differs by device language.
                /// </summary>
                public string SavedDate;

                /// <summary>
                /// Proto field numbers 1 to 5 are the wire format. Renumbering or reusing one makes
                /// existing stored and server buffers decode into the wrong fields.
                /// </summary>
                [ProtoMember(1)]
                string _form_id;

                [ProtoMember(2)]
                string _form_instance; //base64 encoded

                /// <summary>
                /// Keyed SHA-256 over the form id and instance bytes, kept as base64 text.
                /// Constructors 1 and 2 must derive it the same way, or every stored instance fails
                /// the check in constructor 2.
                /// </summary>
                [ProtoMember(3)]
                string _instance_signature;
                
                /// <summary>
                /// Starts as an empty string so String64Buffer returns empty, not null, when
                /// serialization fails.
                /// </summary>
                private string _string_64_buffer = string.Empty;

                [ProtoMember(4)]
                public string FormName; //this is the name for local display. The form name is same as the form definition name

                [ProtoMember(5)]
                public string Fguid; //Random guid for a specific form for which we search for the latest local version of that form

                /// <summary>
                /// Not serialized. In this class only Copy and ToString read it.
                /// </summary>
                public string FormDefName; //do not set at this time. used during export to complex object

                //Do not display on server. Used only on client
                public long PrimaryKey { get; private set; }

                //Expose the _form_id outside this struct. Only for display purposes
                public string FormID { get { return _form_id; } }

                //Expose the _form_instance outside this struct. Only for display purposes
                public string Instance { get { return _form_instance; } }

                //Expose the _instance_signature outside this struct. Only for display purposes
                public string InstanceSignature { get { return _instance_signature; } }
                
                /// <summary>
                /// Filled on the first read of SerializedBuffer and reused after that. Nothing in
                /// this class clears it, so field changes made later do not show up in the bytes or
                /// in String64Buffer.
                /// </summary>
                private byte[] _serialized_buffer;

                public byte[] SerializedBuffer
                {
                        get
                        {
                                //If the _serialized_buffer is null or the m_serialized_buffer is zero length, 
                                //get the serialized buffer using the Serialize function
                                if (!(Utility.IsBufferValid(_serialized_buffer)))
                                {
                                        // Serialize returns null on failure, so the next read
                                        // tries again instead of keeping the failure.
                                        _serialized_buffer = this.Serialize(this);
                                }
                                return _serialized_buffer;
                        }
                }

                public string String64Buffer
                {
                        get
                        {
                                //If the _string_64_buffer is null or its zero length, fetch the m_string_64_buffer from serializedbuffer
                                if (Utility.IsBufferValid(this.SerializedBuffer))
                                {
                                        // Re-encoded on every read while the buffer is valid. The
                                        // stored string is returned unchanged only when
                                        // serialization fails.
                                        _string_64_buffer = Utility.GetString64(this.SerializedBuffer);
                                }
                                return _string_64_buffer;
                        }
                }

                /// <summary>
                /// Joined with commas here and split on commas by constructors 2 and 3, so a path
                /// that contains a comma comes back as two entries. A null or empty list gives an
                /// empty string.
                /// </summary>
                public string Attachments
                {
                        get
                        {
                                //Convert the AttachmentList<string> to a single string and return
                                if (this.AttachmentList == null || this.AttachmentList.Count < 1)
                                {
                                        return string.Empty;
                                }
                                return string.Join(",", this.AttachmentList);
                        }
                }

                //expse the Attachment List outside this struct
                public List<string> AttachmentList { get; private set; }

                #endregion fields and properties

                #region constructors
                /// <summary>
                /// default constructor
                /// </summary>
                public FormInstanceBuf()
                {
                }

                /// <summary>
                /// Constructor 1
                /// primary key: The primary key of this instance in the local db
                /// form_id: Corresponds to the same form id of the form definition for which we have the instance
                /// form_instance: Corresponds to form instance data
                /// attachment_list: The list of file paths which we attached with the form.
                /// </summary>
                /// <param name="pry_key"></param>
                /// <param name="form_id"></param>
                /// <param name="form_instance"></param>
                /// <param name="attachment_list"></param>
                public FormInstanceBuf(long pry_key, string form_id, string form_instance, List<string> attachment_list)
                {
                        // When the id or the instance is missing, the object keeps all defaults:
                        // no key, no signature and no SavedDate.
                        if (String.IsNullOrEmpty(form_id) || string.IsNullOrEmpty(form_instance))
                        {
                                return;
                        }
                        this._form_id = form_id;
                        this.PrimaryKey = pry_key;
                        this._form_instance = form_instance;
                        // Leaves AttachmentList null for a null or empty list.
                        this.CopyList(attachment_list);
                        // Computed only after the id and instance are set, since both feed the
                        // hash.
                        this._instance_signature = Utility.GetString64(Utility.SHA256GetKeyedHash(Utility.ConvertToBytes(this._form_id), Utility.ConvertToBytes(this._form_instance)));
                        //get the current datetime as string
                        SavedDate = DateTime.UtcNow.ToLongDateString();
                }

                /// <summary>
                /// Constructor 2
                /// Deserializes the instance from the string_64_instance parameter and copies it over only if its signature is valid.
                /// pry_key: The primary key of this instance in the local db
                /// form_name: The name of the Form used to load the form from local db. Basically this is the same as form definition
                /// is_complete: A flag stating if the form being instance is save is complete or not.
                /// string_64_instance: The Serialized buffer converted to a string
                /// attachment: This is a comma separated string of file paths which are attached to the form instance
                /// </summary>
                /// <param name="pry_key"></param>
                /// <param name="form_name"></param>
                /// <param name="is_complete"></param>
                /// <param name="string_64_instance"></param>
                /// <param name="attachments"></param>
                public FormInstanceBuf(long pry_key, string form_name, int is_complete, string string_64_instance, string attachments)
                {
                        if (string.IsNullOrEmpty(string_64_instance))
                        {
                                return;
                        }
                        // DeSerialize returns null both for an invalid buffer and for bytes
                        // protobuf-net cannot parse.
                        FormInstanceBuf deserialized_form_inst_buff = DeSerialize(Utility.GetByte64(string_64_instance));
                        if (deserialized_form_inst_buff == null)
                        {
                                return;
                        }
                        //check if form_signature is valid
                        this._instance_signature = Utility.GetString64(Utility.SHA256GetKeyedHash(Utility.ConvertToBytes(deserialized_form_inst_buff._form_id),
                                Utility.ConvertToBytes(deserialized_form_inst_buff.Instance)));
                        // An empty hash gives nothing to compare against, so the instance stays
                        // unpopulated.
                        if (string.IsNullOrEmpty(this._instance_signature))
                        {
                                return;
                        }
                        // Ordinal comparison with the signature carried in the buffer. Any change
                        // to the id or instance after signing makes them differ, and then nothing
                        // below is copied.
                        if (!this._instance_signature.Equals(deserialized_form_inst_buff._instance_signature))
                        {
                                return;
                        }
                        // The id, instance and Fguid come from the verified buffer. The name, key
                        // and completion flag come from the caller, so the FormName stored in the
                        // buffer is ignored.
                        this._form_instance = deserialized_form_inst_buff.Instance;
                        this._form_id = deserialized_form_inst_buff._form_id;
                        this.FormName = form_name;
                        this.PrimaryKey = pry_key;
                        this.IsComplete = is_complete;
                        this.Fguid = deserialized_form_inst_buff.Fguid;
                        //This is kind of stupid to convert string to list then back to string and finally to list
                        if (!(String.IsNullOrEmpty(attachments)))
                        {
                                // Empty entries are kept: "a,,b" gives three items, and the middle
                                // one is empty.
                                string[] temp_array = attachments.Split(Convert.ToChar(","));
                                if (temp_array != null)
                                {
                                        this.AttachmentList = new List<string>(temp_array);
                                }
                        }
                }

                /// <summary>
                /// Constructor 3
                /// This is different from constructors 1 and 2, for in this will not set the serialized buffer (form instance)
                /// Only information part is copied over to this struct. If you need the actual instance then you will have to 
                /// extract it outside using the string_64_instance parameter.
                /// pry_key: The primary key of this instance in the local db
                /// form_name: The name of the Form used to load the form from local db. Basically this is the same as form definition
                /// saved_date: The Date when this instance was saved
                /// attachment: This is a comma separated string of file paths which are attached to the form instance
                /// </summary>
                /// <param name="pry_key"></param>
                /// <param name="form_name"></param>
                /// <param name="saved_date"></param>
                /// <param name="attachments"></param>
                public FormInstanceBuf(long pry_key, string form_id, string form_name, string saved_date, string attachments = null)
                {
                        // No instance or signature is set, so SerializedBuffer on this object
                        // carries only the id and the name.
                        this._form_id = form_id;
                        this.PrimaryKey = pry_key;
                        this.FormName = form_name;
                        this.SavedDate = saved_date;
                        //This is kind of stupid to convert string to list then back to string and finally to list
                        if (!(String.IsNullOrEmpty(attachments)))
                        {
                                string[] temp_array = attachments.Split(Convert.ToChar(","));
                                if (temp_array != null)
                                {
                                        this.AttachmentList = new List<string>(temp_array);
                                }
                        }
                        
                }
                /// <summary>
                /// constructor 4
                /// This constructor accepts formbuf created by the server via a web service
                /// It populates all fields descibed in the proto buf class. However we don't have some fields like _form_name
                /// </summary>
                /// <param name="buffer"></param>
                public FormInstanceBuf(byte[] buffer)
                {
                        // Only the five proto fields are copied. PrimaryKey and IsComplete stay 0
                        // and SavedDate stays null. The signature is taken as received and is not
                        // recomputed here.
                        if (!(Utility.IsBufferValid(buffer)))
                        {
                                return;
                        }
                        FormInstanceBuf form_buffer = DeSerialize(buffer);
                        if (form_buffer == null)
                        {
                                return;
                        }
                        this._form_id = form_buffer._form_id;
                        this._form_instance = form_buffer._form_instance;
                        this.FormName = form_buffer.FormName;
                        this._instance_signature = form_buffer._instance_signature;
                        this.Fguid = form_buffer.Fguid;
                }
                

                #endregion constructors

                #region Serialization/Deserialization

                /// <summary>
                /// Serialize(): Serializes the FormInstanceBuf passed as argument
                /// If the data is written to a memory stream then its written to memory and a copy is made to the member
                /// otherwise directly streamed to the member
                /// </summary>
                /// <param name="to_serialize"></param>
                /// <returns></returns>
                private byte[] Serialize(FormInstanceBuf to_serialize)
                {
                        if (to_serialize == null)
                        {
                                return null;
                        }
                        //declare the return buffer as a local variable
                        byte[] buffer = null;
                        try
                        {
                                using (MemoryStream stream = new MemoryStream())
                                {
                                        // GetBuffer returns the whole internal array, which is
                                        // usually larger than what was written, so only Position
                                        // bytes are copied. For example, 37 bytes written into a
                                        // 256-byte array give a 37-byte result.
                                        Serializer.Serialize(stream, to_serialize);
                                        //Update the length of the return array
                                        buffer = new byte[stream.Position];
                                        //Copy from the position 0 until position stream buffer
                                        System.Array.Copy(stream.GetBuffer(), buffer, buffer.Length);
                                }
                        }
                        catch
                        {
                                // Any exception becomes null. Callers see a null result on
                                // failure, never an exception.
                                buffer = null;
                        }
                        return buffer;
                }
                /// <summary>
                /// DeSerialize(byte[] arg)
                /// returns the actual struct deserizlized from the byte buffer 
                /// </summary>
                /// <param name="serialized_buffer"></param>
                /// <returns></returns>
                private FormInstanceBuf DeSerialize(byte[] serialized_buffer)
                {
                        if (!(Utility.IsBufferValid(serialized_buffer)))
                        {
                                return null;
                        }
                        FormInstanceBuf to_deserialize = null;
                        try
                        {
                                using (MemoryStream stream = new MemoryStream(serialized_buffer))
                                {
                                        // protobuf-net builds the object through the parameterless
                                        // constructor, so that constructor must stay.
                                        to_deserialize = Serializer.Deserialize<FormInstanceBuf>(stream);
                                }
                        }
                        catch
                        {
                                to_deserialize = null;
                        }
                        return to_deserialize;
                }
                #endregion Serialization/Deserialization


                #region Class Level functions

                /// <summary>
                /// ToString(): Used for debug purpose. Displays the members of this class
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                        // Includes the full instance text, which can be long. Null or empty
                        // members print as blank.
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Primary Key:").Append(this.PrimaryKey.ToString()).Append(Environment.NewLine);
                        sb.Append("Form Def Name:").Append(String.IsNullOrEmpty(this.FormDefName) ? string.Empty : this.FormDefName).Append(Environment.NewLine);
                        sb.Append("Form ID:").Append(String.IsNullOrEmpty(this.FormID) ? string.Empty : this.FormID).Append(Environment.NewLine);
                        sb.Append("Form Instance Name:").Append(String.IsNullOrEmpty(this.FormName) ? string.Empty: this.FormName).Append(Environment.NewLine);
                        sb.Append("Form Instance:").Append(String.IsNullOrEmpty(this.Instance) ? string.Empty : this.Instance).Append(Environment.NewLine);
                        sb.Append("Form Attachment:").Append(String.IsNullOrEmpty(this.Attachments) ? string.Empty : this.Attachments).Append(Environment.NewLine);
                        sb.Append("Saved Date:").Append(String.IsNullOrEmpty(this.SavedDate) ? string.Empty : this.SavedDate).Append(Environment.NewLine);
                        sb.Append("Is Complete:").Append(this.IsComplete.ToString()).Append(Environment.NewLine);
                        sb.Append("Guid:").Append(String.IsNullOrEmpty(this.Fguid) ? string.Empty : this.Fguid).Append(Environment.NewLine);
                        return sb.ToString();
                }


                /// <summary>
                /// Copies the element references into a new list. An empty input leaves
                /// AttachmentList as it was; it is not cleared.
                /// </summary>
                private void CopyList(List<string> attachment_list)
                {
                        //if the passed in list object is empty return and do nothing
                        if (attachment_list == null || attachment_list.Count < 1)
                        {
                                return;
                        }
                        //else make a copy of the list
                        this.AttachmentList = new List<string>();
                        foreach (var item in attachment_list)
                        {
                                this.AttachmentList.Add(item);
                        }
                }

                #endregion Class Level functions

                #region other class functions

                /// <summary>
                /// Copy(): Utility Method. Useless for now. Just in case in future we need. Not sure how deep copy works as of now
                /// </summary>
                /// <param name="form_inst_buff"></param>
                /// <returns></returns>
                public static FormInstanceBuf Copy(FormInstanceBuf form_inst_buff)
                {
                        // Throws NullReferenceException for a null argument. _serialized_buffer is
                        // not copied, so the copy serializes afresh on its first read.
                        FormInstanceBuf copy_of_form_inst_buff = new FormInstanceBuf
                        {
                                PrimaryKey = form_inst_buff.PrimaryKey,
                                _form_id = form_inst_buff._form_id,
                                _form_instance = form_inst_buff._form_instance,
                                _instance_signature = form_inst_buff._instance_signature
                        };
                        //Make a copy of the List
                        copy_of_form_inst_buff.CopyList(form_inst_buff.AttachmentList);
                        copy_of_form_inst_buff.FormName = form_inst_buff.FormName;
                        copy_of_form_inst_buff.IsComplete = form_inst_buff.IsComplete;
                        copy_of_form_inst_buff.SavedDate = form_inst_buff.SavedDate;
                        copy_of_form_inst_buff.FormDefName = form_inst_buff.FormDefName;
                        copy_of_form_inst_buff.Fguid = form_inst_buff.Fguid;
                        return copy_of_form_inst_buff;
                }

                #endregion other class functions

                #region IDisposable ElementsResource

                /// <summary>
                /// Holds no unmanaged resources, so the body is empty.
                /// </summary>
                public void Dispose()
                {
                }


                #endregion
        }
}
