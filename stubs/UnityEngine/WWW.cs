// Engine stand-in: WWW and WWWForm do real HTTP through HttpClient, which honours the http_proxy setting.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		/// <summary>
		/// A request still running after ten seconds ends with an error text here, while Unity's
		/// WWW sets no such time limit.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<(string text, string error)> request;

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) message.Content = new ByteArrayContent(postData);
			foreach (DictionaryEntry h in headers ?? new Hashtable())
			{
				string key = (string)h.Key, value = (string)h.Value;
				if (!message.Headers.TryAddWithoutValidation(key, value))
				{
					message.Content = message.Content ?? new ByteArrayContent(new byte[0]);
					message.Content.Headers.TryAddWithoutValidation(key, value);
				}
			}
			request = Send(message);
		}

		static async Task<(string, string)> Send(HttpRequestMessage message)
		{
			try
			{
				using (var answer = await client.SendAsync(message))
				{
					string body = await answer.Content.ReadAsStringAsync();
					return answer.IsSuccessStatusCode ? (body, null) : (body, (int)answer.StatusCode + " " + answer.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				return ("", e.GetBaseException().Message);
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		// The frame that resumes a coroutine waiting on this request waits for its answer.
		internal bool Wait() { request.Wait(TimeSpan.FromSeconds(15)); return isDone; }
		public string text { get { return isDone ? request.Result.text : ""; } }
		public string error { get { return isDone ? request.Result.error : null; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();
		public void AddField(string field, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WWW.EscapeURL(field)).Append('=').Append(WWW.EscapeURL(value));
		}
		public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
	}
}
