// Stands in for UnityHTTP's HTTP.Request / HTTP.Response: real HTTP through HttpClient, the callback run on the main thread from the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace HTTP
{
	public class Response
	{
		public int status;
		public byte[] Bytes { get; internal set; }
		public string Text { get { return Encoding.UTF8.GetString(Bytes); } }
	}

	public class Request
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public string method;
		public Uri uri;
		public byte[] bytes;
		public Response response;
		public Exception exception;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = new Uri(uri);
		}

		public string Text
		{
			set { bytes = value == null ? null : Encoding.UTF8.GetBytes(value); }
		}

		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public void Send(Action<Request> callback)
		{
			var message = new HttpRequestMessage(new HttpMethod(method), uri);
			if (bytes != null)
				message.Content = new ByteArrayContent(bytes);
			foreach (var h in headers) {
				if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
					message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			// Frames are simulated here, so the exchange is run to its end at once (it takes no game
			// time) and the callback comes from the next frame, as UnityHTTP's would from its thread.
			try {
				using (HttpResponseMessage answer = client.Send(message)) {
					var stream = new MemoryStream();
					answer.Content.ReadAsStream().CopyTo(stream);
					response = new Response { status = (int)answer.StatusCode, Bytes = stream.ToArray() };
				}
			} catch (Exception e) {
				exception = e;
			}
			Host.Post(() => {
				if (callback != null)
					callback(this);
			});
		}
	}
}
