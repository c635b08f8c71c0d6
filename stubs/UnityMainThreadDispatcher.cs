// Stand-in for UnityMainThreadDispatcher: runs coroutines queued from any thread on the main thread
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
	static UnityMainThreadDispatcher instance;
	readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

	public static UnityMainThreadDispatcher Instance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		lock (queue) {
			while (queue.Count > 0)
				StartCoroutine(queue.Dequeue());
		}
	}

	public void Enqueue(IEnumerator action)
	{
		lock (queue) {
			queue.Enqueue(action);
		}
	}
}
