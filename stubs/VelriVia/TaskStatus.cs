// Stand-in for the licensing client's (VelriVia) task types that ITask, ITaskManager and
// TaskManager use and the repository lacks: TaskState, TaskStatusDelegate, TaskStatusEventArgs.
namespace VelriVia
{
    /// <summary>
    /// The state of a task, as a task returns it from its execution and as TaskManager reads it.
    /// </summary>
    public enum TaskState
    {
        /// <summary>Not run yet, or waiting on something before it can go on.</summary>
        Waiting = 0,
        /// <summary>Ran to its end.</summary>
        Completed = 1,
        /// <summary>Ended with an error.</summary>
        Failed = 2,
        /// <summary>Stopped on a cancel request.</summary>
        Cancelled = 3,
        /// <summary>Stopped on a pause request; a resuming run starts it again.</summary>
        Paused = 4,
        /// <summary>Left out of the run by TaskManager.</summary>
        Skipped = 5
    }

    /// <summary>
    /// Handler of a task status event.
    /// </summary>
    public delegate void TaskStatusDelegate(TaskStatusEventArgs e);

    /// <summary>
    /// A status report raised while tasks run. The handlers may set the action the running task
    /// is to take next.
    /// </summary>
    public class TaskStatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// The action the task is asked to take; CONTINUE unless a handler set another.
        /// </summary>
        TaskAction action;

        /// <summary>
        /// Sets the action the task is asked to take.
        /// </summary>
        public void SetAction(TaskAction action)
        {
            this.action = action;
        }
    }
}
