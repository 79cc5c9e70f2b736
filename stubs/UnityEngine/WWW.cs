// Stand-in for Unity's UnityEngine.WWW: really fetches what its URL names. No outside host is reachable here,
// so the environment variable WWW_HOSTS ("host=target;host2=target2") maps a URL's host to this machine: a
// target that is a folder serves the URL's path from under that folder, a target that is an http:// address
// (e.g. http://127.0.0.1:8080) gets the request instead. A host with no mapping fails with "no route to <host>".
// The fetch starts at construction and is waited for at the first look at the result (isDone, error, ...).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		private readonly string m_url;
		private readonly Task m_task;
		private byte[] m_bytes;
		private string m_error;
		private bool m_disposed;

		public WWW(string url)
		{
			m_url = url;
			m_task = Task.Run(fetch);
		}

		public string url { get { return m_url; } }

		public bool isDone
		{
			get { wait(); return true; }
		}

		/// <summary>Null when the fetch succeeded.</summary>
		public string error
		{
			get { wait(); return m_error; }
		}

		public byte[] bytes
		{
			get { wait(); return m_bytes ?? new byte[0]; }
		}

		/// <summary>A new texture holding the downloaded picture.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(2, 2);
				LoadImageIntoTexture(texture);
				return texture;
			}
		}

		/// <summary>Replaces the texture's pixels with the downloaded PNG/JPG, resizing it to the picture.</summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
			wait();
			if (m_disposed) throw new ObjectDisposedException("WWW");
			if (m_bytes == null || !texture.loadImage(m_bytes))
			{
				Debug.LogError("WWW: " + m_url + " did not give a picture");
			}
		}

		public void Dispose()
		{
			m_disposed = true;
			m_bytes = null;
		}

		private void wait()
		{
			try
			{
				m_task.Wait();
			}
			catch (AggregateException)
			{
			}
		}

		private async Task fetch()
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(m_url, UriKind.Absolute, out uri))
				{
					m_error = "malformed URL: " + m_url;
					return;
				}
				if (uri.IsFile)
				{
					readFile(uri.LocalPath);
					return;
				}
				string target = findTarget(uri.Host);
				if (target == null)
				{
					m_error = "no route to " + uri.Host;
					return;
				}
				if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					using (HttpResponseMessage response = await s_http.GetAsync(target.TrimEnd('/') + uri.PathAndQuery))
					{
						if (!response.IsSuccessStatusCode)
						{
							m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
							return;
						}
						m_bytes = await response.Content.ReadAsByteArrayAsync();
					}
					return;
				}
				string relative = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
				readFile(Path.Combine(target, relative.Replace('/', Path.DirectorySeparatorChar)));
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
		}

		private void readFile(string p_path)
		{
			if (!File.Exists(p_path))
			{
				m_error = "404 Not Found";
				return;
			}
			m_bytes = File.ReadAllBytes(p_path);
		}

		/// <summary>The WWW_HOSTS target of the host, or null.</summary>
		private static string findTarget(string p_host)
		{
			string hosts = Environment.GetEnvironmentVariable("WWW_HOSTS");
			if (string.IsNullOrEmpty(hosts)) return null;
			foreach (string entry in hosts.Split(';'))
			{
				int equals = entry.IndexOf('=');
				if (equals <= 0) continue;
				if (string.Equals(entry.Substring(0, equals).Trim(), p_host, StringComparison.OrdinalIgnoreCase))
				{
					string target = entry.Substring(equals + 1).Trim();
					return target.Length > 0 ? target : null;
				}
			}
			return null;
		}
	}
}
