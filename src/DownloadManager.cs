using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the pushed requests one after another with WWW and hands each finished WWW to its
/// callback. Lives on its own GameObject that survives scene loads.
/// </summary>
public class DownloadManager : MonoBehaviour
{
	public delegate void DownloadFinished(WWW www);

	public class Request
	{
		public string url;
		public DownloadFinished callback;

		public Request(string url, DownloadFinished callback)
		{
			this.url = url;
			this.callback = callback;
		}
	}

	private static DownloadManager m_instance;

	public static DownloadManager instance
	{
		get
		{
			if (null == m_instance) {
				GameObject go = new GameObject("DownloadManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<DownloadManager>();
			}
			return m_instance;
		}
	}

	private Queue<Request> requests = new Queue<Request>();
	private bool running = false;

	public void Push(Request request)
	{
		requests.Enqueue(request);
	}

	/// <summary>
	/// Starts working through the queue unless it is already running.
	/// </summary>
	public void Execute()
	{
		if (!running) {
			running = true;
			StartCoroutine(Download());
		}
	}

	/// <summary>
	/// Drops the queued requests and the one in flight; their callbacks are never called.
	/// </summary>
	public void Dispose()
	{
		StopAllCoroutines();
		requests.Clear();
		running = false;
	}

	IEnumerator Download()
	{
		while (requests.Count > 0) {
			Request request = requests.Dequeue();
			WWW www = new WWW(request.url);
			yield return www;
			if (null != request.callback) {
				request.callback(www);
			}
		}
		running = false;
	}
}
