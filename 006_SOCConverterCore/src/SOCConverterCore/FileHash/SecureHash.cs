/*
 * Computes SHA-256 checksums of streams and files as hex strings, and checks a file's current
 * checksum against the one returned by FileHashRepo.GetFileHash. GetFileChecksum opens the file
 * and hands its stream to GetChecksum, and IsFileSecure compares that result with the stored
 * value. One SHA256Managed instance is reused by every call until Dispose releases it, after which
 * GetChecksum throws ObjectDisposedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;

namespace SOCConverterCore.FileHash
{
    [ExcludeFromCodeCoverage]
    public class SecureHash : IDisposable
    {
        private SHA256Managed sHA256;
        private bool _disposed;

        public SecureHash()
        {
            sHA256 = new SHA256Managed();
            _disposed = false;
        }

        public string GetChecksum(Stream stream)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(SecureHash));
            }
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // Hashes from the stream's current position to its end.
            var byteArray = sHA256.ComputeHash(stream);
            // BitConverter gives uppercase pairs joined by dashes, so 32 bytes become 64
            // characters once the dashes are removed.
            return BitConverter.ToString(byteArray).Replace("-", string.Empty);
        }

        public string GetFileChecksum(string file)
        {
            if (file is null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            using (FileStream stream = File.OpenRead(file))
            {
                return GetChecksum(stream);
            }
        }

        public bool IsFileSecure(string filePath)
        {
            var checksum = GetFileChecksum(filePath);
            var savedChecksum = FileHashRepo.GetFileHash(filePath);
            // String equality is ordinal and case-sensitive, so the stored hash must use the same
            // uppercase form.
            return checksum == savedChecksum;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a true argument releases the hash object; the finalizer passes false and just marks
        /// the instance disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                sHA256?.Dispose();
                sHA256 = null;
            }
            _disposed = true;
        }

        ~SecureHash()
        {
            Dispose(false);
        }
    }
}
