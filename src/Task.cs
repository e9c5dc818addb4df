/*
 * Wraps a coroutine in a TaskManager.TaskState and forwards start, stop, pause and unpause calls
 * and the running and paused state to it. The Finished event re-raises the state's own finish
 * notification, passing along whether the stop was manual.
 */
using System.Collections;

public class Task {
    public delegate void FinishedHandler(bool manual);

    public event FinishedHandler Finished;

    public bool Running {
        get {
            return this.task.Running;
        }
    }

    public bool Paused {
        get {
            return this.task.Paused;
        }
    }

    private TaskManager.TaskState task;

    public Task(IEnumerator c, bool autoStart = true) {
        this.task = TaskManager.CreateTask(c);
        this.task.Finished += new TaskManager.TaskState.FinishedHandler(TaskFinished);

        // With autoStart false, the caller must call Start before the coroutine runs.
        if (autoStart) {
            Start();
        }
    }

    public void Start() {
        this.task.Start();
    }

    public void Stop() {
        this.task.Stop();
    }

    public void Pause() {
        this.task.Pause();
    }

    public void Unpause() {
        this.task.Unpause();
    }

    private void TaskFinished(bool manual) {
        // proxy event
        if (this.Finished != null) {
            this.Finished(manual);
        }
    }
}
