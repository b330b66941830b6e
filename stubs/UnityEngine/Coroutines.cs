// Stand-in for the Unity engine's coroutines and yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int frame;
        double until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (owner == null || !owner.go.activeInHierarchy) { done = true; return false; }
            if (endOfFrame) return wait is WaitForEndOfFrame;
            if (wait is WaitForEndOfFrame) return false;
            if (wait is AsyncOperation a) return a.isDone;
            if (wait is WWW w) return w.isDone;
            if (wait is Coroutine c) return c.done;
            if (frame >= Host.frame) return false;
            return !(wait is WaitForSeconds) || Time.t >= until - 1e-5;
        }

        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Host.Error(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                frame = Host.frame;
                if (y is WaitForSeconds s) until = Time.t + s.seconds;
                return;
            }
        }
    }

    public class WWW
    {
        /// <summary>
        /// Requests fail after 30 seconds here; Unity's WWW sets no such limit.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> task;
        readonly string cacheKey;

        public bool isDone { get; private set; }
        public string error { get; private set; }

        WWW(string url, string key)
        {
            cacheKey = key;
            task = Task.Run(() => Fetch(url));
            Host.downloads.Add(this);
        }

        static async Task<byte[]> Fetch(string url)
        {
            Uri u = new Uri(url);
            if (u.IsFile) return await File.ReadAllBytesAsync(u.LocalPath);
            using (HttpResponseMessage r = await http.GetAsync(u))
            {
                if (!r.IsSuccessStatusCode) throw new IOException((int)r.StatusCode + " " + r.ReasonPhrase);
                return await r.Content.ReadAsByteArrayAsync();
            }
        }

        // Called once a frame until the download has ended, as Unity's WWW finishes in the background.
        internal bool Finish()
        {
            if (!task.IsCompleted) return false;
            try { task.GetAwaiter().GetResult(); }
            catch (Exception e) { error = e.Message; }
            isDone = true;
            if (error == null) Host.wwwCache[cacheKey] = this;
            return true;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = version + "|" + url;
            // The cache is in memory only, holds just downloads that finished without error, is
            // emptied by Host.Reset and gives back the same WWW object; Unity keeps a disk cache
            // across runs.
            if (Host.wwwCache.TryGetValue(key, out WWW hit)) return hit;
            return new WWW(url, key);
        }
    }
}
