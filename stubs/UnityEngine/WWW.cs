// Stand-in for Unity's WWW: a real HTTP POST through HttpClient, polled through isDone.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task sending;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
			foreach (KeyValuePair<string, string> header in headers)
			{ message.Headers.TryAddWithoutValidation(header.Key, header.Value); }
			sending = Send(message);
		}

		async Task Send(HttpRequestMessage message)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(message))
				{
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
					{ error = (int)response.StatusCode + " " + response.ReasonPhrase; }
				}
			}
			catch (HttpRequestException e)
			{
				error = e.Message;
			}
		}

		public bool isDone { get { return sending.IsCompleted; } }

		public string text { get; private set; }

		/// <summary>
		/// Null when the request succeeded.
		/// </summary>
		public string error { get; private set; }
	}
}
