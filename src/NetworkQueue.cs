using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends queued requests in order, one at a time, from Update. A request whose waitForCondition is
/// false stays queued without holding back the ones behind it; a cancelled one is dropped unsent.
/// </summary>
public class NetworkQueue : Singleton<NetworkQueue>
{
	public class Request
	{
		public string url;
		public string body;
		public string signature;
		public bool cancelled;
		public System.Func<bool> waitForCondition;
		/// <summary>
		/// Seconds before a loading popup shows; -1 shows none.
		/// </summary>
		public float showLoadingPopupDelay;
		public System.Action<string> onResponse;
		public WWW www;
	}

	List<Request> queue = new List<Request>();
	Request current;

	public void Enqueue(Request request)
	{
		queue.Add(request);
	}

	void Update()
	{
		if (current != null)
		{
			if (!current.www.isDone)
			{ return; }

			if (current.www.error != null)
			{ Log.Error("Request to " + current.url + " failed: " + current.www.error); }
			else
			{ current.onResponse(current.www.text); }
			current = null;
		}

		queue.RemoveAll(request => request.cancelled);
		current = queue.Find(request => request.waitForCondition == null || request.waitForCondition());
		if (current != null)
		{
			queue.Remove(current);
			Dictionary<string, string> headers = new Dictionary<string, string> { { SessionManager.SignatureHeader, current.signature } };
			current.www = new WWW(current.url, Encoding.UTF8.GetBytes(current.body), headers);
		}
	}
}
