using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PServerProxy
{
    /// <summary>
    /// Collects the COM objects taken from the engineering server and releases them when disposed,
    /// the last collected first. Each object is collected once, however often it is handed in (the
    /// proxies hand in one object again under another of its interfaces); objects that are not COM
    /// objects are passed through and never released.
    /// </summary>
    internal class COMDisposer : IDisposable
    {
        private readonly List<object> _comObjects = new List<object>();

        private bool _disposed;

        /// <summary>
        /// Collects the object and hands it back unchanged. It comes back as dynamic, so that the
        /// caller takes it as whichever of the server's interfaces it needs.
        /// </summary>
        /// <param name="comObject">object taken from the server; null is passed through</param>
        /// <returns>the same object</returns>
        public dynamic Handle(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject) && !_comObjects.Exists(collected => ReferenceEquals(collected, comObject)))
            {
                _comObjects.Add(comObject);
            }

            return comObject;
        }

        /// <summary>
        /// Releases every collected COM object.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            for (int index = _comObjects.Count - 1; index >= 0; index--)
            {
                Marshal.ReleaseComObject(_comObjects[index]);
            }

            _comObjects.Clear();
            _disposed = true;
        }
    }
}
