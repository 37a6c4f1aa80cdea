// Stand-in for Unity's WWW, bundle cache, AssetBundle and textures: real HTTP GETs through HttpClient while the network is reachable, a cache folder, plain assets.
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
		byte[] m_png;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>
		/// Keeps the PNG and takes its size from its header.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted here, checked by the letters after its first byte; Unity's
			// LoadImage also decodes JPG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
			{
				return false;
			}
			m_png = data;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		public byte[] EncodeToPNG()
		{
			// Gives back the bytes LoadImage kept, or null for a texture that never loaded any;
			// Unity encodes the texture's pixels.
			return m_png;
		}
	}

	public sealed class AssetBundle : Object
	{
		internal AssetBundle(string name)
		{
			this.name = name;
		}

		public Object LoadAsset(string name)
		{
			// Any name gives a new, empty Object in this stub; Unity returns null for a name the
			// bundle does not hold.
			return new Object { name = name };
		}
	}

	public static class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(pathFor(url, version));
		}

		internal static string pathFor(string url, int version)
		{
			string folder = Path.Combine(Application.persistentDataPath, "Cache");
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))) + "_" + version);
		}
	}

	public sealed class WWW : IDisposable
	{
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		readonly string m_cacheFile;
		volatile bool m_done;
		long m_read;
		long m_length = -1;
		byte[] m_bytes;
		string m_error;

		public WWW(string url) : this(url, null)
		{
		}

		WWW(string url, string cacheFile)
		{
			this.url = url;
			m_cacheFile = cacheFile;
			if (cacheFile != null && File.Exists(cacheFile))
			{
				m_bytes = File.ReadAllBytes(cacheFile);
				m_done = true;
			}
			else if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				m_error = "Cannot connect to destination host: the network is not reachable";
				m_done = true;
			}
			else
			{
				Task.Run(fetch);
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, Caching.pathFor(url, version));
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return m_done; }
		}

		public float progress
		{
			get { return m_done ? 1f : m_length > 0 ? (float)Interlocked.Read(ref m_read) / m_length : 0f; }
		}

		public string error
		{
			get { return m_done ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(8, 8);
				texture.LoadImage(m_bytes);
				return texture;
			}
		}

		public AssetBundle assetBundle
		{
			get { return m_bytes == null ? null : new AssetBundle(url); }
		}

		public void Dispose()
		{
			m_cancel.Cancel();
		}

		async Task fetch()
		{
			try
			{
				using (HttpClient client = new HttpClient())
				using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token))
				{
					if (!response.IsSuccessStatusCode)
					{
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
					else
					{
						m_length = response.Content.Headers.ContentLength ?? -1;
						MemoryStream data = new MemoryStream();
						Stream stream = await response.Content.ReadAsStreamAsync(m_cancel.Token);
						byte[] buffer = new byte[4096];
						int count;
						while ((count = await stream.ReadAsync(buffer, 0, buffer.Length, m_cancel.Token)) > 0)
						{
							data.Write(buffer, 0, count);
							Interlocked.Add(ref m_read, count);
						}
						if (m_cacheFile != null)
						{
							File.WriteAllBytes(m_cacheFile, data.ToArray());
						}
						m_bytes = data.ToArray();
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			m_done = true;
		}
	}
}
