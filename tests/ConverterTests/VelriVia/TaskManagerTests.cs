using System;
using System.Collections.Generic;
using App.Resources;
using VelriVia;
using Xunit;

namespace ConverterTests.VelriVia
{
    public class TaskManagerTests
    {
        /// <summary>A task that runs a step, reports its status and stops on the action it is given.</summary>
        sealed class StepTask : ProtocolPayload
        {
            readonly Action step;
            internal int Runs;
            internal readonly List<TaskAction> Actions = new List<TaskAction>();

            internal StepTask(Action step = null) { this.step = step; }

            public override bool CanPause => true;
            public override bool CanCancel => true;

            public override TaskState Execute()
            {
                Runs++;
                step?.Invoke();
                TaskStatusEventArgs e = new TaskStatusEventArgs();
                RaiseStatusChanged(e);
                Actions.Add(e.Action);
                return e.Action == TaskAction.PAUSE ? TaskState.Paused
                    : e.Action == TaskAction.CANCEL ? TaskState.Cancelled : TaskState.Completed;
            }
        }

        static TaskManager With(params ITask[] tasks)
        {
            TaskManager manager = new TaskManager();
            foreach (ITask t in tasks)
                manager.AddTask(t);
            return manager;
        }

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

        [Fact]
        public void Pause_StopsRunWithPauseAction_ResumeRestartsThatTask()
        {
            TaskManager manager = null;
            StepTask first = new StepTask();
            StepTask pausing = null;
            pausing = new StepTask(() => { if (pausing.Runs == 1) manager.Pause(); });
            StepTask last = new StepTask();
            manager = With(first, pausing, last);
            List<TaskAction> heard = new List<TaskAction>();
            manager.StatusChanged += e => heard.Add(e.Action);

            Assert.Equal(0, manager.Execute());
            Assert.True(manager.Paused);
            Assert.Equal(TaskState.Paused, pausing.State);
            Assert.Equal(new[] { TaskAction.PAUSE }, pausing.Actions);
            Assert.Equal(0, last.Runs);

            Assert.Equal(0, manager.Resume());
            Assert.False(manager.Paused);
            Assert.Equal(1, first.Runs);
            Assert.Equal(new[] { TaskAction.PAUSE, TaskAction.CONTINUE }, pausing.Actions);
            Assert.Equal(TaskState.Completed, last.State);
            // The listener hears every report, before the manager's own handler sets the action.
            Assert.Equal(4, heard.Count);
            Assert.All(heard, a => Assert.Equal(TaskAction.CONTINUE, a));
        }

        [Fact]
        public void Cancel_WinsOverPause_AndEndsTheRun()
        {
            TaskManager manager = null;
            StepTask first = new StepTask(() => { manager.Pause(); manager.Cancel(true); });
            StepTask second = new StepTask();
            manager = With(first, second);

            manager.Execute();

            Assert.True(manager.Cancelled);
            Assert.Equal(new[] { TaskAction.CANCEL }, first.Actions);
            Assert.Equal(TaskState.Cancelled, first.State);
            Assert.Equal(0, second.Runs);
        }
    }
}
