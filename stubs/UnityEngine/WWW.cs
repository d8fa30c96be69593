// Part of the plain stand-in for the game engine: WWW, Caching and AssetBundle, reading file:// and http:// for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		/// <summary>
		/// This cache lives in memory for the process only, keyed by version and URL; Unity's
		/// LoadFromCacheOrDownload keeps bundles on disk across runs.
		/// </summary>
		static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
		static readonly List<WWW> live = new List<WWW>();
		static readonly HttpClient http = new HttpClient();

		readonly string url, key;
		FileStream file;
		MemoryStream got;
		Task<byte[]> task;
		float taskProgress; // written by the download task, copied by Tick
		byte[] data;
		AssetBundle bundle;

		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public string error { get; private set; }
		public AssetBundle assetBundle {
			get {
				if (bundle == null && isDone && error == null) bundle = new AssetBundle(FileName(url), data);
				return bundle;
			}
		}

		WWW(string url, int version)
		{
			this.url = url;
			key = version + " " + url;
			if (url != null && cache.TryGetValue(key, out data)) { progress = 1f; isDone = true; return; }
			string scheme = url == null ? "" : url.Split(':')[0].ToLowerInvariant();
			if (scheme == "http" || scheme == "https") task = Download(url);
			else if (scheme != "file") { error = "Unsupported URL: " + url; isDone = true; return; }
			live.Add(this);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, version);

		async Task<byte[]> Download(string u)
		{
			using var response = await http.GetAsync(u, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
			if (!response.IsSuccessStatusCode)
				throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
			long? length = response.Content.Headers.ContentLength;
			using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
			var ms = new MemoryStream();
			var buf = new byte[8192];
			int n;
			while ((n = await stream.ReadAsync(buf, 0, buf.Length).ConfigureAwait(false)) > 0) {
				ms.Write(buf, 0, n);
				if (length > 0) Volatile.Write(ref taskProgress, (float)Math.Min(1.0, ms.Length / (double)length.Value));
			}
			return ms.ToArray();
		}

		// Called by the engine's frame loop once per frame: advances every live download.
		internal static void Tick()
		{
			foreach (var w in live.ToArray()) w.Step();
		}

		void Step()
		{
			if (isDone) { live.Remove(this); return; }
			if (task != null) {
				// Frames here run faster than real time: give the download up to 50 ms of it a frame.
				((IAsyncResult)task).AsyncWaitHandle.WaitOne(50);
				progress = Volatile.Read(ref taskProgress);
				if (!task.IsCompleted) return;
				if (task.IsCompletedSuccessfully) Finish(task.Result, null);
				else Finish(null, task.Exception?.GetBaseException().Message ?? "Download cancelled");
				return;
			}
			try {
				if (file == null) {
					file = new FileStream(new Uri(url).LocalPath, FileMode.Open, FileAccess.Read);
					got = new MemoryStream();
				}
				var buf = new byte[1024];
				int n = file.Read(buf, 0, buf.Length);
				got.Write(buf, 0, n);
				progress = file.Length > 0 ? (float)got.Length / file.Length : 1f;
				if (n == 0 || got.Length >= file.Length) Finish(got.ToArray(), null);
			} catch (Exception e) {
				Finish(null, e.Message);
			}
		}

		void Finish(byte[] result, string err)
		{
			file?.Dispose(); file = null; got = null;
			data = result; error = err;
			if (err == null) { progress = 1f; cache[key] = result; }
			isDone = true;
			live.Remove(this);
		}

		public void Dispose()
		{
			file?.Dispose(); file = null;
			live.Remove(this);
		}

		static string FileName(string u)
		{
			string path = u.Split('?', '#')[0].TrimEnd('/');
			return path.Substring(path.LastIndexOf('/') + 1);
		}
	}

	public static class Caching
	{
		public static bool ready => true;
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }
		public byte[] bytes { get; private set; }

		internal AssetBundle(string fileName, byte[] bytes)
		{
			name = fileName;
			this.bytes = bytes;
			// No bundle contents are read here: the bytes are kept as they are and the main asset
			// is a bare Object named after the file, whereas Unity loads the assets stored in the
			// bundle.
			mainAsset = new Object { name = fileName };
		}

		public Object[] LoadAll() => mainAsset == null ? new Object[0] : new[] { mainAsset };

		public void Unload(bool unloadAllLoadedObjects)
		{
			bytes = null;
			if (unloadAllLoadedObjects) mainAsset = null;
		}
	}
}
