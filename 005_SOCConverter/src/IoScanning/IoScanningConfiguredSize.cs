namespace SOCConverter.IoScanning
{
    using System;

    /// <summary>
    /// Holds the configured read and write sizes. They start at zero and change only through the
    /// two setter methods.
    /// </summary>
    public class IoScanningConfiguredSize
    {
        /// <summary>
        /// Gets the size of the rd.
        /// </summary>
        /// <value>The size of the rd.</value>
        public UInt32 ReadSize { get; private set; }

        /// <summary>
        /// Gets the size of the write.
        /// </summary>
        /// <value>The size of the write.</value>
        public UInt32 WriteSize { get; private set; }

        /// <summary>
        /// Sets the size of the read.
        /// </summary>
        /// <param name="readSize">Size of the read.</param>
        public void SetReadSize(UInt32 readSize)
        {
            // Any UInt32 value is accepted as given, including zero.
            this.ReadSize = readSize;
        }

        /// <summary>
        /// Sets the size of the write.
        /// </summary>
        /// <param name="writeSize">Size of the write.</param>
        public void SetWriteSize(UInt32 writeSize)
        {
            // Written independently of ReadSize. Neither size is checked against the other.
            this.WriteSize = writeSize;
        }
    }
}
