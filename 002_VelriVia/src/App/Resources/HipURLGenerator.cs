/*
 * Runs requests over a session handle to a remote service and reads numeric constants and
 * length-prefixed byte runs from a resource embedded in the assembly. SessionBase does all handle
 * work under one per-instance lock. OpenHandle or ExecuteRequest open a session through
 * CreateSession only when the handle is zero. ExecuteRequest sends a request and checks the
 * reply's leading status code, and ReleaseHandle closes the session and notifies. TryLoadIndex
 * builds a request, runs it through ExecuteRequest and groups the reply into a dictionary. Nearly
 * every constant comes from EmbeddedResources at a fixed byte offset.
 */
using System;
using System.Collections.Generic;
using TorviLor;


namespace App.Resources
{
    
    
    /// <summary>
    /// Subclasses supply Source, EndpointName and SecretKey, which CreateSession passes on when it
    /// opens a session.
    /// </summary>
    abstract class SessionBase : ClientBase
    {
        
        
        
        /// <summary>
        /// Read once when the type initializes, and written as the last field of every
        /// session-opening request.
        /// </summary>
        static readonly UInt16 RequestTag = (UInt16)EmbeddedResources.ReadInt32(352); 

        
        /// <summary>
        /// The handle is owned by the caller and passed by ref, so this lock serializes handle
        /// changes only for callers that share this instance.
        /// </summary>
        readonly object syncRoot = new object();

        
        
        
        
        
        internal abstract ClientBase.ConfigSource Source { get; }

        
        
        internal abstract string EndpointName { get; }

        
        
        internal abstract byte[] SecretKey { get; }

        
        
        
        protected SessionBase()
        {
        }

        
        
        
        /// <summary>
        /// Zero means no session, so repeated calls keep an existing handle rather than opening a
        /// second one.
        /// </summary>
        internal void OpenHandle(ref UInt16 handle, UInt32 firstId, UInt32 secondId)
        { 
lock (syncRoot)
            { 
if (handle == 0)
                { 
handle = CreateSession(firstId, secondId); 
}
            }
        }
        
        
        
        
        
        
        
        
        internal Response ExecuteRequest(ref UInt16 handle, byte[] requestData)
        { 
lock (syncRoot)
            {
 
// Opens a session lazily, using ids read from resource offsets 300 and 304 rather than ids from
// the caller.
if (handle == 0)
                { 
try
                    { 
handle = CreateSession((UInt32)EmbeddedResources.ReadInt32(300), (UInt32)EmbeddedResources.ReadInt32(304)); 
}
                    catch (Exception ex) 
{ 
// A DllNotFoundException is rethrown unwrapped, even when it arrives as the inner exception. Every
// other failure is wrapped with its message.
if (ex is DllNotFoundException)
                        { 
throw;
                        }
                        else 
if (ex.InnerException is DllNotFoundException)
                        {
                            throw ex.InnerException;
                        }
                        else 
throw ExceptionWrapper.Create(ex.Message, ex);
                    }
                }
                Response response = new Response(SendRequest(handle, requestData)); 

 
// The first UInt16 of every reply is a status code. A value outside SvcErrorID rejects the reply
// before anything else is read.
UInt16 errorCode = response.ReadUInt16(); 
SvcErrorID errorId = default(SvcErrorID);
   
if (Enum.IsDefined(typeof(SvcErrorID), errorCode))
                { 
errorId = (SvcErrorID)errorCode; 
}
                else
                { 
throw ErrorThrower.Create(string.Format("Response is not valid, contains an unexpected error code: <{0}>", errorCode)); 
} 
 
if (errorId != SvcErrorID.SVCEID_SUCCESS)
                { 
// Failures while reading the description are swallowed. An empty result falls back to the enum
// name, so the message always carries some text.
string description = StringHolder.CachedText;
                    try
                    {  
description = response.ReadString();
                    }
                    catch { } 
if (string.IsNullOrEmpty(description))
                        description = errorId.ToString();
                    // The format puts the numeric code in slot {1} and the description in slot
                    // {0}.
                    throw ErrorThrower.Create(string.Format("HIP Appstream service reported an unexpected error. ErrorCode: '{1}', Description - {0}", description, errorCode));
                }
                // Returned positioned just after the status code, and the caller disposes it, as
                // TryLoadIndex does with using.
                return response;
            }
        }

        
        
        
        
        
        
        
        
        /// <summary>
        /// Does nothing for a zero handle. Otherwise it closes the session, resets the handle to
        /// the value at offset 308 and then notifies.
        /// </summary>
        internal void ReleaseHandle(ref UInt16 handle)
        {
lock (syncRoot)
            {
if (handle != 0)
                {
CloseSession(handle);
handle = (UInt16)EmbeddedResources.ReadInt32(308);
ConnectionNotifier.Notify(this);
                }
            }
        }

        
        
        
        
        
        
        
        
        
        UInt16 CreateSession(UInt32 firstId, UInt32 secondId)
        {
            // The payload is firstId, secondId and RequestTag, which is 4 + 4 + 2 = 10 bytes in
            // that order.
            RequestBuilder invocationRequest = new RequestBuilder();
            invocationRequest.WriteUInt32(firstId);
            invocationRequest.WriteUInt32(secondId);
            invocationRequest.WriteUInt16(RequestTag);
            // Seeded from clock ticks. Random.Next(min, max) includes min and excludes max, so the
            // value comes from the range between offsets 320 and 324, with the upper bound
            // excluded.
            Random random = new Random((int)DateTime.Now.Ticks);
            Byte[] sessionData;
            UInt16 sessionHandle = OpenSession(Source, EndpointName, (UInt16)EmbeddedResources.ReadInt32(312), (UInt16)EmbeddedResources.ReadInt32(316), (UInt32)random.Next(EmbeddedResources.ReadInt32(320), EmbeddedResources.ReadInt32(324)), SecretKey, invocationRequest.ToArray(), out sessionData);
            if (sessionData != null)
            {
                Response responseContent = new Response(sessionData);
                UInt32 sessionValue = responseContent.ReadUInt32();
            }
            return sessionHandle;
        }

        
        
        
        
        
        
        internal bool TryLoadIndex(ref Dictionary<int, List<string>> entries, ref UInt16 handle, UInt16 requestId, IntPtr context)
        {
            // Cleared first, so on any failure or a false result the caller is left with an empty
            // dictionary.
            entries.Clear();
            using (RequestBuilder invocationRequest = new RequestBuilder())
            {
                invocationRequest.WriteUInt16(requestId);
                // The context pointer is sent as a 32-bit value after the UInt16 request id.
                invocationRequest.WriteUInt32((UInt32)context.ToInt32());
                using (Response responseContent = ExecuteRequest(ref handle, invocationRequest.ToArray()))
                { 
// The flag byte is compared with one resource constant, turned into 1 or 0, and that is compared
// with a second constant.
bool loaded = (responseContent.ReadByte() == EmbeddedResources.ReadInt32(328) ? 1 : 0) == EmbeddedResources.ReadInt32(332);
                    if (loaded)
                    {
UInt16 count = responseContent.ReadUInt16();
// Each iteration reads one Int32 key followed by one string, so the stream position depends on
// count matching the reply.
for (UInt16 index = (UInt16)EmbeddedResources.ReadInt32(336); index < count; index += (UInt16)EmbeddedResources.ReadInt32(348))
                        {
                             int key = responseContent.ReadInt32();
                             string value = responseContent.ReadString();
                             // Duplicate keys append to the list they already have, which groups
                             // every value for a key in reply order.
                             if (entries.ContainsKey(key))
                             { 
entries[key].Add(value);
                             }
                             else
                            {
                                // A new list is seeded from an array whose size and slot come from
                                // the resource. Any slot not set holds null.
                                string[] values = new string[EmbeddedResources.ReadInt32(340)];
                                values[EmbeddedResources.ReadInt32(344)] = value;
                                entries.Add(key, new List<string>(values));
                            }
                        }
                    }
                    return loaded;
                }
            }
        }
    }
    
    
    
    /// <summary>
    /// All readers take byte offsets into one static buffer, and BitConverter decodes them in the
    /// machine's byte order.
    /// </summary>
    class EmbeddedResources
    {
        
        internal static readonly Byte[] ResourceData;

        
        
        internal readonly int ResourceOffset;

        
        
        
        internal readonly int ResourceLength;

        /// <summary>
        /// Converts the stored Base64 name to a manifest resource name, opens that stream and loads
        /// the buffer once per AppDomain.
        /// </summary>
        static EmbeddedResources()
        {
if (ResourceData == null) {
                String name = "Rmx4Q2xpZW50Q29tbW9uJQ==";
                byte[] namebytes = Convert.FromBase64String(name);
                name = System.Text.Encoding.UTF8.GetString(namebytes, 0, namebytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                ResourceData = ResourceReader.ReadResource((long)97, stream);
            }
        }

        
        
        
        
        
        
        // Reads a 32 bit integer from ResourceData
        internal static int ReadInt32(int offset)
        {
            // BitConverter throws if fewer than four bytes remain after offset.
            return BitConverter.ToInt32(ResourceData, offset);
        }

        
        
        
        
        
        
        // Reads a 64 bit integer from ResourceData
        internal static Int64 ReadInt64(int offset)
        {
            return BitConverter.ToInt64(ResourceData, offset);
        }

        
        
        
        
        
        
        // Reads a 32 bit float from ResourceData
        internal static float ReadSingle(int offset)
        {
            return BitConverter.ToSingle(ResourceData, offset);
        }

        
        
        
        
        
        
        // Reads a 64 bit float from ResourceData
        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(ResourceData, offset);
        }

        
        
        
        
        
        
        
        // Copies an array of bytes from ResourceData
        internal static void ReadLengthPrefixedCopy(Array destination, int offset)
        {
// The prefix uses the top bits. With 0 the length is one byte (0–127). With 10 it is 14 bits over
// two bytes, so 0x81 0x2C gives (1 << 8) | 0x2C = 300 and skips 2. With 11 it is 30 bits over four
// bytes.
int byteArrLength = 0;
            if ((ResourceData[offset] & 0x80) == 0)
            {
byteArrLength = ResourceData[offset];
                offset += 1;
            }
            else if ((ResourceData[offset] & 0x40) == 0)
            {
byteArrLength = (ResourceData[offset] & ~0x80) << 8;
                byteArrLength |= ResourceData[offset + 1];
                offset += 2;
            }
            else
            {
                // Masking off both flag bits leaves the high six bits of the 30-bit length.
                byteArrLength = (ResourceData[offset] & ~(0x80 | 0x40)) << 24;
                byteArrLength |= ResourceData[offset + 1] << 16;
                byteArrLength |= ResourceData[offset + 2] << 8;
                byteArrLength |= ResourceData[offset + 3];
                offset += 4;
            }

            // A zero length leaves the destination untouched.
            if (byteArrLength <= 0) 
return;

            // BlockCopy counts bytes, so the destination must be a primitive array with at least
            // byteArrLength bytes.
            Buffer.BlockCopy(ResourceData, offset, destination, 0, byteArrLength);
        }
    }
}
