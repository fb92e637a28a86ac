using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using VelriVia;

namespace App.Resources
{
    sealed class TaskManager : ITaskManager, IDisposable
    {
        ITask cc;
        int ci;
        bool pausing;
        bool cancel;
        bool executing;
        bool disposed;
        List<ITask> tasks = new List<ITask>();
        Dictionary<Type, object> optionsDictionary = new Dictionary<Type, object>();
        object mutex = new object();
        TaskStatusDelegate StatusEvent;

        internal TaskManager()
        {
        }

        public event TaskStatusDelegate StatusChanged
        {
            // Synchronized locks on this instance, not on mutex.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                StatusEvent = (TaskStatusDelegate)Delegate.Combine(StatusEvent, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                StatusEvent = (TaskStatusDelegate)Delegate.Remove(StatusEvent, value);
            }
        }
        public List<ITask> TaskList
        {
            get
            {
                return tasks;
            }
            set
            {
                lock (mutex)
                {
                    if (executing)
                        throw new Exception("cts.si9550");
                    // A null list becomes an empty one. The position and the flags are reset for
                    // the new list.
                    tasks = value ?? new List<ITask>();
                    cc = null;
                    ci = 0;
                    pausing = false;
                    cancel = false;

                    // Creates the options for each task type now, before any run.
                    foreach (ITask t in tasks)
                        GetOptions(t);
                }
            }
        }
        public int TaskCount
        {
            get
            {
                lock (mutex)
                {
                    return tasks.Count;
                }
            }
        }
        public bool Executing
        {
            get
            {
                lock (mutex)
                {
                    return executing;
                }
            }
        }
        public int AddTask(ITask task)
        {
            lock (mutex)
            {
                if (executing)
                    throw new Exception("cts.si9550");
                // Returns the new task's index, or -1 when the task is null and nothing is added.
                int i = (task == null) ? -1 : tasks.Count;
                if (task != null)
                {
                    tasks.Add(task);
                    GetOptions(task);
                }
                return i;
            }
        }
        public int Execute()
        {
            return CommonExecute(false);
        }
        public int Resume()
        {
            return CommonExecute(true);
        }
        public bool Cancelled
        {
            get
            {
                lock (mutex)
                {
                    return cancel;
                }
            }
        }
        public bool Paused
        {
            get
            {
                lock (mutex)
                {
                    return pausing;
                }
            }
        }
        int CommonExecute(bool resuming)
        {
            TaskState ec = TaskState.Completed;
            ProtocolPayload e;
            int j, k;

            lock (mutex)
            {
                if (executing)
                    throw new Exception("cts.si9550");

                cancel = false;
                pausing = false;

                // A fresh run starts from the first task. A resuming run keeps the index where the
                // last run stopped.
                if (!resuming)
                    ci = 0;

                // -1 marks an empty list, so it can't be mistaken for a run with zero failures.
                if (tasks.Count == 0)
                    return -1;

                executing = true;
            }
            try
            {
                while (ci < tasks.Count)
                {
                    cc = tasks[ci];
                    // Skipped tasks are not run, and their state stays as it is.
                    if (cc.State != TaskState.Skipped)
                    {
                        e = (cc as ProtocolPayload);
                        try
                        {
                            if (e != null)
                            {
                                e.Exception = null;
                                ec = e.Execute(this);
                                e.State = ec;
                            }
                            else
                                ec = (TaskState)cc.State;
                        }
                        catch (Exception ex)
                        {
                            if (e != null)
                            {
                                e.Exception = ex;
                                e.State = TaskState.Failed;
                            }
                            ec = TaskState.Failed;
                        }
                        if (pausing || cancel)
                        {
                            // The run is stopping on a pause or cancel, so the status handler that
                            // Pause or Cancel attached is taken off again.
                            StatusEvent = (TaskStatusDelegate)Delegate.Remove(StatusEvent, new TaskStatusDelegate(ForwardStatus));

                            j = ci + 1;
                            // If the last task completed despite the request, clear the flags so
                            // that nothing is left pending.
                            if (ec == TaskState.Completed)
                            {
                                if (j >= tasks.Count)
                                {
                                    pausing = false;
                                    cancel = false;
                                }
                            }
                        }
                        else if (ec == TaskState.Paused)
                            pausing = true;

                        // Leaving the loop here skips ci++, so ci stays on the task that stopped
                        // and a resuming run starts again from that task.
                        if (pausing || cancel || ((ec == TaskState.Waiting || ec == TaskState.Failed || ec == TaskState.Cancelled) && cc.MustComplete))
                            break;
                    }
                    ci++;
                }
            }
            finally
            {
                // This runs even when an exception escapes, so the manager can execute again
                // afterwards.
                cc = null;
                executing = false;
            }

            // Counts every task still marked Failed, including ones from earlier runs that this
            // run skipped.
            k = 0;
            foreach (ITask t in tasks)
            {
                if (t.State == TaskState.Failed)
                    k++;
            }
            return k;
        }
        public void Cancel(bool immediate)
        {
            lock (mutex)
            {
                if (executing)
                {
                    if (immediate)
                    {
                        // Attaches ForwardStatus once, so each status event raised during the run
                        // gets the cancel action on its arguments.
                        StatusEvent = (TaskStatusDelegate)Delegate.Remove(StatusEvent, new TaskStatusDelegate(ForwardStatus));
                        StatusEvent = (TaskStatusDelegate)Delegate.Combine(StatusEvent, new TaskStatusDelegate(ForwardStatus));
                    }
                    cancel = true;
                }
            }
        }
        public void Pause()
        {
            lock (mutex)
            {
                if (executing)
                {
                    // Removing before combining leaves exactly one ForwardStatus in the list,
                    // because delegates with the same target and method compare equal. It also
                    // runs after the listeners added earlier.
                    StatusEvent = (TaskStatusDelegate)Delegate.Remove(StatusEvent, new TaskStatusDelegate(ForwardStatus));
                    StatusEvent = (TaskStatusDelegate)Delegate.Combine(StatusEvent, new TaskStatusDelegate(ForwardStatus));
                    pausing = true;
                }
            }
        }
        public ITask CurrentTask
        {
            get
            {
                lock (mutex)
                {
                    return cc;
                }
            }
        }
        public int CurrentTaskIndex
        {
            get
            {
                lock (mutex)
                {
                    return ci;
                }
            }
        }
        /// <summary>
        /// Holds one options object per concrete task type. The first task of a type creates it and
        /// later tasks of that type share it. Tasks that are not IHasOptions get null and add no
        /// entry.
        /// </summary>
        public object GetOptions(ITask task)
        {
            if (!optionsDictionary.ContainsKey(task.GetType()))
            {
                if (!(task is IHasOptions))
                    return null;
                optionsDictionary.Add(task.GetType(), (task as IHasOptions).CreateOptions());
            }
            return optionsDictionary[task.GetType()];
        }

        public void RaiseStatusChanged(TaskStatusEventArgs e)
        {
            if (StatusEvent != null)
                StatusEvent(e);
        }
        /// <summary>
        /// Cancel wins over pause when both flags are set.
        /// </summary>
        internal void ForwardStatus(TaskStatusEventArgs e)
        {
            if (cancel)
                e.SetAction(TaskAction.CANCEL);
            else if (pausing)
                e.SetAction(TaskAction.PAUSE);
        }

        void DoDispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (disposed)
                return;
            if (disposing)
            {
                // Disposes the shared options first, then the tasks, and empties both collections.
                foreach (KeyValuePair<Type, object> kvp in optionsDictionary)
                {
                    if (kvp.Value as IDisposable != null)
                        ((IDisposable)kvp.Value).Dispose();
                }
                optionsDictionary.Clear();

                foreach (ITask t in tasks)
                {
                    if (t as IDisposable != null)
                        ((IDisposable)t).Dispose();
                }
                tasks.Clear();
            }
            disposed = true;
            GC.SuppressFinalize(this);
        }
        public void Dispose()
        {
            DoDispose(true);
        }
    }
}
