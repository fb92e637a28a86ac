// Stand-in for JaldeMex.SutBrick.SutConnect (the vendor's usage-counter / telemetry client), which
// cannot be had. It keeps the counters in memory for the life of the process and sends nothing anywhere.
using System;
using System.Collections.Generic;
using JaldeMex.SutContracts;

namespace JaldeMex.SutBrick
{
    /// <summary>
    /// Product usage counters, kept per counter group and counter name.
    /// </summary>
    public sealed class SutConnect : IDisposable
    {
        private readonly Dictionary<string, long> _counters = new Dictionary<string, long>();
        private readonly object _lock = new object();
        private bool _disposed;

        /// <summary>
        /// Adds the increment to the named counter of the group.
        /// </summary>
        /// <param name="group">Counter group</param>
        /// <param name="counterName">Name of the counter</param>
        /// <param name="increment">Value to add</param>
        public void IncreaseProductCounter(GroupSelector group, string counterName, int increment)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            if (string.IsNullOrEmpty(counterName))
            {
                throw new ArgumentException("Counter name is empty.", nameof(counterName));
            }

            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(nameof(SutConnect));
                }

                string key = group + "/" + counterName;
                _counters.TryGetValue(key, out long value);
                _counters[key] = value + increment;
            }
        }

        /// <summary>
        /// Drops the counters; the connection cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            lock (_lock)
            {
                _counters.Clear();
                _disposed = true;
            }
        }
    }
}
