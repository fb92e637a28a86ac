using System;

namespace VelriVia
{
	/// <summary>
	/// This class represents a task that can be executed by the TaskManager class.
	/// Users are expected to inherit and override the different methods to perform work that
	/// the task needs to perform.
	/// </summary>
	public interface ITask
	{
		/// <summary>
		/// The main execution method, to be overriden.  The method must check the permitted 
		/// TaskAction values after each time step so as to notice if the status 
        /// of the method should change based on user input.
		/// A basic implementation might simply check this value between each step and break from its main execution
		/// loop if the task is supposed to be cancelled.  All of the specific tasks in DotNetClientLibrary provide an 
		/// implementation of this method that can and should be used as a reference.
		/// </summary>
		/// <returns>The state of the task</returns>
		TaskState Execute();

		/// <summary>
		/// This notifies ITask implementers of a StatusChanged event.  The TaskManager invokes this when a
		/// StatusChanged event occurs on a job that it is managing, allowing tasks to respond.
		/// </summary>
		event TaskStatusDelegate StatusChanged;

		/// <summary>
		/// A read-only property returning the current state of the task
		/// </summary>
		TaskState State
		{
			// The task manager reads this after Execute to decide whether to go on to the next
			// task.
			get;
		}

		/// <summary>
		/// A read-only flag indicating if the task can be paused.
		/// </summary>
		bool CanPause
		{
			get;
		}

		/// <summary>
		/// A read-only flag indicating if the task can be cancelled
		/// </summary>
		bool CanCancel
		{
			get;
		}

		/// <summary>
		/// A read-only flag indicating if the task supports options
		/// </summary>
		bool HasOptions
		{
			get;
		}

		/// <summary>
		/// Determines if the entire task list must complete as a group or
		/// can continue if one of the tasks were to fail.  For example, if an
		/// TaskList were to consist of many tasks, and you wanted  instead for
		/// each task to succeed or fail individually, MustComplete would be
		/// set to false.  Or, perhaps if certain tasks depend on the successful
		/// completion of others, then you'd let the TaskManager know this by
		/// setting it to true for the top level tasks.
		/// </summary>
		bool MustComplete
		{
			// When this is true, one task failing stops the rest of the list that depends on it;
			// when false, each task succeeds or fails on its own.
			get;
			set;
		}

		/// <summary>
		/// This field can be used to store custom user data.
		/// It is stored in the task by value, so any value assigned to it 
		/// is not updated in future steps or visible after completion.
		/// </summary>
		object UserData
		{
			get;
			set;
		}

		/// <summary>
		/// This property can be queried to determine what particular exception occurred
		/// if the task failed with an exception.
		/// </summary>
		Exception TaskException
		{
			// This is only meaningful when the task failed with an exception.
			get;
		}

		/// <summary>
		/// This methods creates a new default set of options associated with the task.
		/// If there are no options, it will return null without creating a new object.
		/// </summary>
		/// <returns>The newly created options or null</returns>
		object CreateOptions();
	}
}
