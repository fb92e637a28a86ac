// Stand-in for the licensing client's (VelriVia) session transport to the licence server, which
// is outside code that can't be had (and so is the licence server behind it): ClientBase (with
// ConfigSource and the session calls SessionBase makes), ConnectionNotifier, Response,
// RequestBuilder, ErrorThrower, ExceptionWrapper and StringHolder, as HipURLGenerator.cs calls them.
// This stand-in ALWAYS refuses: no session is ever opened and no request ever gets an answer, so
// nothing that rests on the licence server can pass.
using System;
using System.IO;
using System.Text;
using TorviLor;
using VelriVia;

namespace App.Resources
{
    /// <summary>
    /// Transport of a licence-server session. Stand-in: every session call is refused with an
    /// exception; there is no server behind it.
    /// </summary>
    abstract class ClientBase
    {
        /// <summary>
        /// Where a session takes its transport settings from. The stand-in reads none.
        /// </summary>
        internal sealed class ConfigSource
        {
        }

        const string Refusal = "No licence server is available (stand-in): the session request is refused.";

        /// <summary>
        /// Opens a session on the licence server. Refused: no session is opened.
        /// </summary>
        internal UInt16 OpenSession(ConfigSource source, string endpointName, UInt16 major, UInt16 minor, UInt32 nonce, byte[] secretKey, byte[] request, out byte[] sessionData)
        {
            throw Refuse(SvcErrorID.SVCEID_FAILURE);
        }

        /// <summary>
        /// Sends a request on an open session. Refused: no session exists, so no handle is known.
        /// </summary>
        internal byte[] SendRequest(UInt16 handle, byte[] requestData)
        {
            throw Refuse(SvcErrorID.SVCEID_UNKNOWN_HANDLE);
        }

        /// <summary>
        /// Closes a session. Refused: no session exists, so no handle is known.
        /// </summary>
        internal void CloseSession(UInt16 handle)
        {
            throw Refuse(SvcErrorID.SVCEID_UNKNOWN_HANDLE);
        }

        static Exception Refuse(SvcErrorID error)
        {
            Exception refusal = ErrorThrower.Create(Refusal);
            ((CommException)refusal).Code = (int)error;
            return refusal;
        }
    }

    /// <summary>
    /// Tells listeners that a client closed its session.
    /// </summary>
    static class ConnectionNotifier
    {
        internal static event Action<ClientBase> Closed;

        internal static void Notify(ClientBase client)
        {
            Action<ClientBase> closed = Closed;
            if (closed != null)
                closed(client);
        }
    }

    /// <summary>
    /// Reads the fields of a session message in order (little-endian numbers, length-prefixed
    /// UTF-8 strings).
    /// </summary>
    sealed class Response : IDisposable
    {
        readonly BinaryReader reader;

        internal Response(byte[] data)
        {
            reader = new BinaryReader(new MemoryStream(data ?? new byte[0], false), Encoding.UTF8);
        }

        internal byte ReadByte() { return reader.ReadByte(); }
        internal UInt16 ReadUInt16() { return reader.ReadUInt16(); }
        internal int ReadInt32() { return reader.ReadInt32(); }
        internal UInt32 ReadUInt32() { return reader.ReadUInt32(); }
        internal string ReadString() { return reader.ReadString(); }

        public void Dispose()
        {
            reader.Dispose();
        }
    }

    /// <summary>
    /// Writes the fields of a session request in order, in the layout Response reads.
    /// </summary>
    sealed class RequestBuilder : IDisposable
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;

        internal RequestBuilder()
        {
            writer = new BinaryWriter(stream, Encoding.UTF8);
        }

        internal void WriteUInt16(UInt16 value) { writer.Write(value); }
        internal void WriteUInt32(UInt32 value) { writer.Write(value); }

        internal byte[] ToArray()
        {
            writer.Flush();
            return stream.ToArray();
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }

    /// <summary>
    /// The exception a session call ends with; it wraps the failure that caused it, if any.
    /// </summary>
    [Serializable]
    sealed class ExceptionWrapper : CommException
    {
        ExceptionWrapper(string message, Exception inner)
            : base(message, inner)
        {
        }

        internal static Exception Create(string message, Exception inner)
        {
            return new ExceptionWrapper(message, inner);
        }
    }

    /// <summary>
    /// Creates the exception for a failed session call.
    /// </summary>
    static class ErrorThrower
    {
        internal static Exception Create(string message)
        {
            return ExceptionWrapper.Create(message, null);
        }
    }

    /// <summary>
    /// The text a session error starts from before its description is read.
    /// </summary>
    static class StringHolder
    {
        internal static readonly string CachedText = string.Empty;
    }
}
