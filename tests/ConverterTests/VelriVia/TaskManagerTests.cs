using System;
using App.Resources;
using VelriVia;
using Xunit;

namespace ConverterTests.VelriVia
{
    public class TaskManagerTests
    {
        /// <summary>A task that runs a step and completes.</summary>
        sealed class StepTask : ProtocolPayload
        {
            readonly Action step;
            internal int Runs;

            internal StepTask(Action step = null) { this.step = step; }

            public override bool CanPause => true;
            public override bool CanCancel => true;

            public override TaskState Execute()
            {
                Runs++;
                step?.Invoke();
                return TaskState.Completed;
            }
        }

        /// <summary>
        /// Tasks get indices in argument order, starting at 0.
        /// </summary>
        static TaskManager With(params ITask[] tasks)
        {
            TaskManager manager = new TaskManager();
            foreach (ITask t in tasks)
                manager.AddTask(t);
            return manager;
        }

        /// <summary>
        /// An empty run returns -1. A null task returns -1 as its index and is not counted.
        /// </summary>
        [Fact]
        public void AddTask_ReturnsIndex_NullAddsNothing_EmptyRunIsMinusOne()
        {
            TaskManager manager = new TaskManager();
            Assert.Equal(-1, manager.Execute());
            Assert.Equal(0, manager.AddTask(new StepTask()));
            Assert.Equal(-1, manager.AddTask(null));
            Assert.Equal(1, manager.AddTask(new StepTask()));
            Assert.Equal(2, manager.TaskCount);
        }

        /// <summary>
        /// Execute returns the failure count. The exception is kept on the task instead of
        /// propagating, and later tasks still run.
        /// </summary>
        [Fact]
        public void Execute_RunsAllButSkipped_AndCountsFailures()
        {
            InvalidOperationException boom = new InvalidOperationException("boom");
            StepTask failing = new StepTask(() => throw boom);
            StepTask skipped = new StepTask { State = TaskState.Skipped };
            StepTask last = new StepTask();
            TaskManager manager = With(failing, skipped, last);

            Assert.Equal(1, manager.Execute());
            Assert.Equal(TaskState.Failed, failing.State);
            Assert.Same(boom, failing.TaskException);
            Assert.Equal(0, skipped.Runs);
            Assert.Equal(TaskState.Completed, last.State);
            Assert.False(manager.Executing);
        }

        /// <summary>
        /// A failed MustComplete task halts the run, and CurrentTaskIndex stays on it.
        /// </summary>
        [Fact]
        public void Execute_StopsAtFailedTaskThatMustComplete()
        {
            StepTask failing = new StepTask(() => throw new InvalidOperationException()) { MustComplete = true };
            StepTask next = new StepTask();
            TaskManager manager = With(failing, next);

            Assert.Equal(1, manager.Execute());
            Assert.Equal(0, next.Runs);
            Assert.Equal(0, manager.CurrentTaskIndex);
        }
    }
}
