using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the coroutines behind Task on one object of its own, made on first use, so a task goes on
/// whoever started it, until its level ends. Stop ends the task at once; Finished then says
/// manual true. A coroutine that runs to its end says manual false.
/// </summary>
public class TaskManager : MonoBehaviour {
	public class TaskState {
		public delegate void FinishedHandler(bool manual);

		public event FinishedHandler Finished;

		public bool Running {
			get {
				return running;
			}
		}

		public bool Paused {
			get {
				return paused;
			}
		}

		IEnumerator coroutine;
		IEnumerator wrapper;
		bool running;
		bool paused;

		public TaskState(IEnumerator c) {
			coroutine = c;
		}

		public void Pause() {
			paused = true;
		}

		public void Unpause() {
			paused = false;
		}

		/// <summary>
		/// Does nothing while running. After a Stop the same coroutine goes on from where it stopped.
		/// </summary>
		public void Start() {
			if (running) {
				return;
			}
			running = true;
			wrapper = CallWrapper();
			singleton.StartCoroutine(wrapper);
		}

		public void Stop() {
			if (!running) {
				return;
			}
			running = false;
			singleton.StopCoroutine(wrapper);
			Finish(true);
		}

		IEnumerator CallWrapper() {
			while (running) {
				if (paused) {
					yield return null;
				} else if (coroutine != null && coroutine.MoveNext()) {
					yield return coroutine.Current;
				} else if (running) {
					running = false;
					Finish(false);
				}
			}
		}

		void Finish(bool manual) {
			FinishedHandler handler = Finished;
			if (handler != null) {
				handler(manual);
			}
		}
	}

	static TaskManager singleton;

	public static TaskState CreateTask(IEnumerator coroutine) {
		if (singleton == null) {
			GameObject go = new GameObject("TaskManager");
			singleton = go.AddComponent<TaskManager>();
		}
		return new TaskState(coroutine);
	}
}
