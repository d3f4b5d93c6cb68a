// Stands in for the Unity engine's coroutines, yield instructions and WWW (real HTTP through HttpClient).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// A running coroutine: a stack of routines (a yielded IEnumerator runs nested), resumed by Host.Step.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal bool done;
		object waitFor;
		double resumeAt;
		int yieldFrame;

		internal bool Ready ()
		{
			if (owner.destroyed) { done = true; return false; }
			if (Host.frame <= yieldFrame) return false;
			if (waitFor is WaitForSeconds) return Host.time + 1e-5 >= resumeAt;
			if (waitFor is WWW) return ((WWW)waitFor).isDone;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			// WaitForFixedUpdate, like any other yielded value, resumes on the next frame here,
			// while Unity resumes it after the next physics step.
			return true;
		}

		internal void Resume ()
		{
			while (!done)
			{
				IEnumerator routine = routines.Peek();
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Host.Exceptions.Add(e); Debug.LogError(owner.GetType().Name + " coroutine: " + e); more = false; }
				if (done) return;
				if (!more) { routines.Pop(); if (routines.Count == 0) done = true; continue; }
				waitFor = routine.Current;
				yieldFrame = Host.frame;
				if (waitFor is WaitForSeconds) resumeAt = Host.time + ((WaitForSeconds)waitFor).seconds;
				if (waitFor is IEnumerator) { routines.Push((IEnumerator)waitFor); waitFor = null; continue; }
				return;
			}
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField (string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField (string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// GET of a URL, or POST of a WWWForm as form-urlencoded; yield it to wait until done.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		internal static int pending;
		readonly Task task;
		byte[] body = new byte[0];
		string failure;

		public readonly string url;

		public WWW (string url) : this(url, (WWWForm)null) { }
		public WWW (string url, WWWForm form)
		{
			this.url = url;
			Interlocked.Increment(ref pending);
			task = Fetch(form == null ? null : new FormUrlEncodedContent(form.fields));
		}

		async Task Fetch (HttpContent content)
		{
			try
			{
				using (HttpResponseMessage response = content == null ? await client.GetAsync(url).ConfigureAwait(false) : await client.PostAsync(url, content).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { failure = e.InnerException != null ? e.InnerException.Message : e.Message; }
			finally { Interlocked.Decrement(ref pending); }
		}

		public bool isDone { get { return task.IsCompleted; } }
		// null on success; the failure message or "404 Not Found" otherwise.
		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(body) : ""; } }
		// Art is not loaded: a blank placeholder.
		public Texture2D texture { get { return new Texture2D(8, 8); } }
	}
}
