// Stand-in for the Unity engine's WWW and WWWForm: real HTTP, sent at once (so a WWW is done when
// made). When the environment variable WWW_SERVER is set (e.g. http://127.0.0.1:5080), it replaces
// the scheme, host and port of every URL; the path and query stay.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		MultipartFormDataContent multipart;

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			ByteArrayContent file = new ByteArrayContent(contents);
			file.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
			if (multipart == null) multipart = new MultipartFormDataContent();
			multipart.Add(file, fieldName, fileName);
		}

		// Urlencoded, or multipart when it holds binary data.
		internal HttpContent Content()
		{
			if (multipart == null) return new FormUrlEncodedContent(fields);
			foreach (KeyValuePair<string, string> field in fields) multipart.Add(new StringContent(field.Value), field.Key);
			return multipart;
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		public byte[] bytes = new byte[0];
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
			HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null) request.Content = form.Content();
			try
			{
				HttpResponseMessage response = client.Send(request);
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (HttpRequestException e)
			{
				error = e.Message;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.Decode(bytes, ""); } }
	}
}
