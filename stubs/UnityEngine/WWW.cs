// Stand-in for Unity's WWW: Unity itself can't run here. It fetches its URL for real with HttpClient, which
// honours HttpClient.DefaultProxy; a failure sets error, as Unity's does offline.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task fetch;
		byte[] bytes;

		public WWW(string url)
		{
			fetch = Task.Run(() => Fetch(url));
		}

		public bool isDone
		{
			get { return fetch.IsCompleted; }
		}

		public string error { get; private set; }

		public string text
		{
			get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>There is no renderer to decode the image for: a blank texture.</summary>
		public Texture2D texture
		{
			get { return new Texture2D(); }
		}

		async Task Fetch(string url)
		{
			try
			{
				using (HttpClient client = new HttpClient())
				{
					HttpResponseMessage response = await client.GetAsync(url);
					if (response.IsSuccessStatusCode)
						bytes = await response.Content.ReadAsByteArrayAsync();
					else
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}
