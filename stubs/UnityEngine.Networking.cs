// Stand-in for Unity's UnityWebRequest (namespace UnityEngine.Networking): Send() performs the
// request at once, http and https through HttpClient, file:// URIs and plain paths from disk.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class DownloadHandlerTexture : DownloadHandler
	{
		public Texture2D texture { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly string url;

		public DownloadHandler downloadHandler { get; private set; }
		public string error { get; private set; }
		public bool isError => error != null;

		UnityWebRequest(string url, DownloadHandler downloadHandler)
		{
			this.url = url;
			this.downloadHandler = downloadHandler;
		}

		public static UnityWebRequest Get(string url) => new UnityWebRequest(url, new DownloadHandler());
		public static UnityWebRequest GetTexture(string url) => new UnityWebRequest(url, new DownloadHandlerTexture());

		// Releases the download handler, as the engine does with the request's native buffers.
		public void Dispose() => downloadHandler = null;

		// Returns what a coroutine yields; the request is already done by then.
		public object Send()
		{
			try
			{
				byte[] data;
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					HttpResponseMessage response = client.GetAsync(url).Result;
					if (!response.IsSuccessStatusCode)
					{
						error = "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase;
						return null;
					}
					data = response.Content.ReadAsByteArrayAsync().Result;
				}
				else
					data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
				downloadHandler.text = Encoding.UTF8.GetString(data);
				if (downloadHandler is DownloadHandlerTexture textureHandler)
				{
					// A PNG's IHDR chunk holds the width and height, big-endian, at bytes 16 and 20.
					if (data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
						error = "Not a PNG image";
					else
						textureHandler.texture = new Texture2D(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)));
				}
			}
			catch (Exception e)
			{
				error = e.InnerException?.Message ?? e.Message;
			}
			return null;
		}
	}
}
