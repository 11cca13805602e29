// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    // A running IEnumerator, stepped once per frame after Update until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> _running = new List<Coroutine>();

        readonly IEnumerator _routine;
        readonly MonoBehaviour _owner;
        readonly string _methodName;
        bool _done;
        object _wait;
        double _resumeAt;
        int _lastFrame;

        Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _routine = routine;
            _methodName = methodName;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject._live || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            _running.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in _running)
                if (c._owner == (object)owner && (methodName == null || c._methodName == methodName)) c._done = true;
            _running.RemoveAll(c => c._done);
        }

        internal static void StepAll()
        {
            foreach (Coroutine c in _running.ToArray())
                if (!c._done && c._lastFrame != Time.frameCount && c.ready) c.Step();
            _running.RemoveAll(c => c._done);
        }

        internal static void Clear() { _running.Clear(); }

        bool ready
        {
            get
            {
                if (_wait is WaitForSeconds) return Time._time >= _resumeAt;
                if (_wait is WWW www) return www.isDone;
                if (_wait is Coroutine inner) return inner._done;
                // Any other yielded value resumes on the next frame; Unity instead waits on an
                // AsyncOperation until it is done.
                return true;
            }
        }

        void Step()
        {
            _lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                more = false;
            }
            if (!more)
            {
                _done = true;
                // A coroutine waiting on this one goes on in the same frame.
                foreach (Coroutine waiting in _running.ToArray())
                    if (waiting._wait == this && !waiting._done) waiting.Step();
                return;
            }
            _wait = _routine.Current;
            if (_wait is WaitForSeconds w) _resumeAt = Time._time + w._seconds;
        }
    }

    // A real HTTP GET run in the background; a coroutine that yields it waits until it is done.
    public sealed class WWW
    {
        static readonly HttpClient _client = new HttpClient();
        readonly Task<byte[]> _request;

        /// <summary>
        /// Only a GET of the URL is made; Unity's WWW also has constructors that post form data or
        /// headers.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            _request = Task.Run(() => _client.GetByteArrayAsync(url));
        }

        public string url { get; private set; }

        public bool isDone { get { return _request.IsCompleted; } }

        public string error
        {
            get { return _request.IsFaulted ? _request.Exception.GetBaseException().Message : null; }
        }

        public byte[] bytes
        {
            get { return _request.IsCompletedSuccessfully ? _request.Result : new byte[0]; }
        }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }
}
