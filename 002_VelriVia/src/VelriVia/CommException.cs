/*
 * Abstract base for the library's communication exceptions, pairing an integer code with the usual
 * message and inner exception. Derived types pick a constructor, and the code stays 0 unless a
 * code-taking constructor or the Code setter assigns it. Message joins the outer and inner
 * messages into one text.
 */
using System;
using System.Runtime.Serialization;

namespace VelriVia
{
    [Serializable]
    public abstract class CommException : Exception
    {
        /// <summary>
        /// Defaults to 0 when no code is passed and can be changed later through Code.
        /// </summary>
        private int code;

        #region Constructor

        protected CommException()
        {
        }

#pragma warning disable SYSLIB0051
        /// <summary>
        /// Called by runtime serialization to rebuild the exception; this constructor restores only
        /// the base exception state.
        /// </summary>
        protected CommException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
#pragma warning restore SYSLIB0051

        internal CommException(string message)
            : base(message)
        {
        }

        internal CommException(int code, string message)
            : base(message)
        {
            this.code = code;
        }

        internal CommException(string message, Exception inner)
            : base(message, inner)
        {
        }

        internal CommException(int code, string message, Exception inner)
            : base(message, inner)
        {
            this.code = code;
        }

        #endregion Constructor

        #region Override Methods

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info is null)
            {
                throw new ArgumentNullException($"info{0x4e23-0x3f17}GetObjectData{32 - 23}");
            }
            // Runs only after the null check, writing the standard exception fields.
            base.GetObjectData(info, context);
        }

        #endregion
        #region Public Properties

        public int Code
        {
            get { return code; }
            set { code = value; }
        }

        public override string Message
        {
            get
            {
                // For example, outer "Send failed" with inner "Timeout" yields "Send failed", a
                // newline, then "Timeout".
                if (InnerException != null)
                {
                    return base.Message + Environment.NewLine + InnerException.Message;
                }

                return base.Message;
            }
        }
        #endregion
    }
}
