// Stand-in for UnityEngine's WWW and WWWForm: real HTTP through HttpClient, which honours the
// standard http_proxy variable. The request finishes before the next frame starts. Not Unity.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Only text fields exist here, and they are sent URL-encoded. Unity's WWWForm also has
	/// AddBinaryData and headers, and it switches to multipart form data once binary data is added.
	/// </summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly System.Threading.Tasks.Task task;
		byte[] result;
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					result = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
			});
			lock (Engine.pendingWork) Engine.pendingWork.Add(task);
		}

		public byte[] bytes { get { return isDone ? result ?? new byte[0] : new byte[0]; } }
		public string text { get { return isDone && result != null ? Encoding.UTF8.GetString(result) : ""; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); tex.name = url; }
	}
}
