// Stand-in for the licensing client's (VelriVia) task base class and options interface that
// TaskManager runs and the repository lacks: ProtocolPayload and IHasOptions.
using System;
using VelriVia;

namespace App.Resources
{
    /// <summary>
    /// A task that creates its own options object.
    /// </summary>
    internal interface IHasOptions
    {
        /// <summary>
        /// Creates the default options of the task type.
        /// </summary>
        object CreateOptions();
    }

    /// <summary>
    /// Base of the tasks TaskManager runs. TaskManager calls Execute(manager), sets State from its
    /// result and keeps the exception that ended it.
    /// </summary>
    internal abstract class ProtocolPayload : ITask
    {
        public event TaskStatusDelegate StatusChanged;

        public TaskState State { get; internal set; }

        public abstract bool CanPause { get; }

        public abstract bool CanCancel { get; }

        public bool HasOptions
        {
            get { return this is IHasOptions; }
        }

        public bool MustComplete { get; set; }

        public object UserData { get; set; }

        /// <summary>
        /// The exception that ended the last run, or null.
        /// </summary>
        internal Exception Exception { get; set; }

        public Exception TaskException
        {
            get { return Exception; }
        }

        public abstract TaskState Execute();

        public object CreateOptions()
        {
            IHasOptions withOptions = this as IHasOptions;
            return withOptions == null ? null : withOptions.CreateOptions();
        }

        /// <summary>
        /// Runs the task for the manager that holds it.
        /// </summary>
        internal TaskState Execute(TaskManager manager)
        {
            return Execute();
        }
    }
}
