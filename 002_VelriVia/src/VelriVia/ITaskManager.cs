using System;
using System.Collections.Generic;

namespace VelriVia
{
	/// <summary>
	/// This interface defines required methods for classes which serve as a driver for
	/// an task.
	/// </summary>
	public interface ITaskManager : IDisposable
	{
		/// <summary>
		/// Adds a task to the end of a task list
		/// </summary>
		/// <param name="task">The task to add</param>
		/// <returns>The 0-based index of the task added</returns>
		int AddTask(ITask task);

		/// <summary>
		/// Executes all of the tasks in the current task list, performing each task's processing.
		/// </summary>
		/// <returns>The 1-based index of the task whose execution caused this method to terminate.</returns>
		int Execute();

		/// <summary>
		/// Resumes execution
		/// </summary>
		/// <returns>The 1-based index of the task whose execution caused this method to terminate.</returns>
	    int Resume();
	
		/// <summary>
		/// Cancels execution
		/// </summary>
		/// <param name="immediate">
		/// A flag to tell the TaskManager about how to cancel execution.
		/// If true, the TaskManager will attempt to immediately terminate the present task.
		/// If false, the current task may read from the CanelState field to determine what action to take.
		///</param>
	    void Cancel(bool immediate);

		/// <summary>
		/// Pauses execution
		/// </summary>
	    void Pause();

		/// <summary>
		/// Event which gets propogated to all tasks that may be managed
		/// by the task manager. Registered callbacks will be executed
		/// by every task in the order they are added.
		/// </summary>
		event TaskStatusDelegate StatusChanged;
	
		/// <summary>
		/// Returns the list of tasks which this task manager will execute
		/// </summary>
		List<ITask> TaskList
		{
			// Setting this replaces the whole list; TaskCount and CurrentTaskIndex refer to
			// whichever list is current.
			get;
			set;
		}

		/// <summary>
		/// Returns the count of the tasks in the TaskList
		/// </summary>
		int TaskCount
		{
			get;
		}

		/// <summary>
		/// Returns the current task
		/// </summary>
		ITask CurrentTask
		{
			get;
		}

		/// <summary>
		/// Read-only flag indicating whether or not the manager is currently executing
		/// any tasks in the task list.  This property returns true after execution has
		/// begun and until all tasks have completely processed.
		/// </summary>
		bool Executing
		{
			get;
		}

		/// <summary>
		/// Read-only flag indicating whether or not execution has ended due to cancellation.
		/// </summary>
		bool Cancelled
		{
			get;
		}

		/// <summary>
		/// Read-only flag indicating whether or not the task manager is currently executing
		/// a task list and is paused.  If the task list has completed and Paused is still true
		/// then a subsequent call to Execute will resume at the current task, which will be the
		/// task after the last task that requested the pause.
		/// </summary>
		bool Paused
		{
			// If this is still true after the list ends, the next Execute call carries on from the
			// task after the one that asked for the pause.
			get;
		}
		
		/// <summary>
		/// Read-only property for the 0-based index of the current task.
		/// </summary>
		int CurrentTaskIndex
		{
			// This is 0-based, unlike the return values of Execute and Resume.
			get;
		}

		/// <summary>
		/// This returns the corresponding options object for a given task.
		/// </summary>
		/// <param name="task">The task from which to retrieve the options.</param>
		/// <returns>The options object corresponding to the specific task type.</returns>
		object GetOptions(ITask task);
	}
}
