/*
 * Defines a protobuf-net message that holds a service message's text, its entry and expiry dates,
 * and an optional list of nested messages of the same type, plus static helpers that convert it to
 * and from a byte array. A sender builds a root message with the checked constructor, attaches
 * other messages through AddServiceMessageBuf, then passes the root to
 * ServiceMessageBufUtilities.Serialize. A receiver passes the bytes to DeSerialize. Both helpers
 * log failures through Utility.Log and return null instead of throwing, so callers must check the
 * result for null.
 */
using TALVAVAN.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace TALVAVAN.ProtoBuffers
{
        /// <summary>
        /// Tags 1 to 4 are the wire contract, so changing or reusing a number breaks reading bytes
        /// written with the old layout.
        /// </summary>
        [ProtoContract]
        public class ServiceMessageBuf
        {
                private string _service_message_text = string.Empty;

                [ProtoMember(1)]
                public string MessageText { get; set; }

                private DateTime _entry_date = DateTime.MinValue;

                [ProtoMember(2)]
                public DateTime MessageEntryDate { get; set; }

                private DateTime _expiry_date = DateTime.MinValue;

                [ProtoMember(3)]
                public DateTime MessageExpiryDate { get; set; }

                private List<ServiceMessageBuf> _service_message_buf_list = null;

                /// <summary>
                /// Nested messages are written recursively under tag 4. The list stays null until
                /// the first add and can also be null after deserializing, so readers should check
                /// it before use.
                /// </summary>
                [ProtoMember(4)]
                public List<ServiceMessageBuf> ServiceMessageBufList { get; set; }

                /// <summary>
                /// Leaves every property at its default and skips the checks below. protobuf-net
                /// can create instances through this constructor.
                /// </summary>
                public ServiceMessageBuf()
                {
                }


                /// <summary>
                /// Throws ArgumentException, before any property is set, if the text is null or
                /// empty or if either date equals DateTime.MinValue. MinValue is also
                /// default(DateTime), so an unset date such as new DateTime() is rejected.
                /// </summary>
                public ServiceMessageBuf(string service_message_text, DateTime entry_date, DateTime expiry_date)
                {
                        if (String.IsNullOrEmpty(service_message_text))
                                throw new ArgumentException("ServiceMessage: The service message text cannot be null/empty");
                        if (entry_date == DateTime.MinValue)
                                throw new ArgumentException("ServiceMessage: The entry date must be set");
                        if (expiry_date == DateTime.MinValue)
                                throw new ArgumentException("ServiceMessage: The expiry date must be set");
                        //Populate the class members
                        this.MessageText = service_message_text;
                        this.MessageEntryDate = entry_date;
                        this.MessageExpiryDate = expiry_date;
                }

                /// <summary>
                /// Appends a child and creates the list on the first call. A null argument throws
                /// ArgumentException and leaves the list unchanged. The same instance can be added
                /// more than once.
                /// </summary>
                public void AddServiceMessageBuf(ServiceMessageBuf service_message_buf)
                {
                        if (service_message_buf == null)
                                throw new ArgumentException("AddServiceMessageBuf: The service message buf cannot be null/empty");
                        if (this.ServiceMessageBufList == null)
                        {
                                this.ServiceMessageBufList = new List<ServiceMessageBuf>();
                        }
                        this.ServiceMessageBufList.Add(service_message_buf);
                }
        }
        /// <summary>
        /// Helper Class ServiceMessageBufUtilities
        /// </summary>
        public class ServiceMessageBufUtilities
        {
                #region Serialization/Deserialization

                /// <summary>
                /// Serialize(): Serializes the ServiceMessageBuf passed as argument
                /// </summary>
                /// <param name="to_serialize"></param>
                /// <returns></returns>
                public static byte[] Serialize(ServiceMessageBuf to_serialize)
                {
                        // Null input returns null without logging, unlike the invalid-buffer case
                        // in DeSerialize.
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
                                        // GetBuffer returns the stream's whole internal array,
                                        // which is usually larger than the data written, so only
                                        // the first Position bytes are copied. For example, 37
                                        // bytes written into a 256-byte capacity give a 37-byte
                                        // result.
                                        ProtoBuf.Serializer.Serialize(stream, to_serialize);
                                        //Update the length of the return array
                                        buffer = new byte[stream.Position];
                                        //Copy from the position 0 until position stream buffer
                                        System.Array.Copy(stream.GetBuffer(), buffer, buffer.Length);
                                }
                        }
                        catch (Exception e)
                        {
                                // Any serialization exception is logged with its full text and
                                // turned into a null result.
                                Utility.Log("ServiceMessageBuf Serialize:" + e.ToString());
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
                public static ServiceMessageBuf DeSerialize(byte[] serialized_buffer)
                {
                        // Buffers that Utility.IsBufferValid rejects are logged and return null
                        // before any parse is tried.
                        if (!(Utility.IsBufferValid(serialized_buffer)))
                        {
                                Utility.Log("ServiceMessageBuf DeSerialize: Invalid buffer");
                                return null;
                        }
                        ServiceMessageBuf to_deserialize = null;
                        try
                        {
                                using (MemoryStream stream = new MemoryStream(serialized_buffer))
                                {
                                        // Reads the whole stream as one message, including nested
                                        // children under tag 4. Malformed bytes throw here and are
                                        // caught below.
                                        to_deserialize = ProtoBuf.Serializer.Deserialize<ServiceMessageBuf>(stream);
                                }
                        }
                        catch (Exception e)
                        {
                                Utility.Log("ServiceMessageBuf DeSerialize:" + e.ToString());
                                to_deserialize = null;
                        }
                        return to_deserialize;
                }
                #endregion Serialization/Deserialization
        }
}
