// Stand-in for the Unity engine: WWW; files and file:// addresses from disk, http(s) through HttpClient (not Unity's code; written from the game's calls).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Fetches an address as bytes, with http(s) downloaded on a pool thread and anything else read
	/// from disk in the constructor, so keepWaiting is false at once where Unity loads in the
	/// background.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_Client = new HttpClient();

		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Task.Run(() => Download(url));
				return;
			}
			try
			{
				string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
				m_Bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			m_Done = true;
		}

		async Task Download(string address)
		{
			try
			{
				using (var response = await s_Client.GetAsync(address))
				{
					if (response.IsSuccessStatusCode)
						m_Bytes = await response.Content.ReadAsByteArrayAsync();
					else
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			m_Done = true;
		}

		public override bool keepWaiting { get { return !m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
	}
}
