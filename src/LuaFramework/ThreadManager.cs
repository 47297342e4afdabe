/*
 * Runs background tasks on a fixed set of worker threads and hands their reports back to the main
 * thread. AddEvent puts a ThreadEvent on a shared queue and wakes one waiting worker. That worker
 * dispatches it by Key, and the task posts each report through Report into a second queue. Update
 * drains that queue each frame, so callbacks run on the main thread. Each queue is guarded by
 * locking on itself, and OnDestroy sets the stop flag and wakes every worker so each leaves its
 * wait.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework
{
    public class ThreadEvent
    {
        public string Key;
        public List<object> evParams = new List<object>();
        public Action<NotiData> callBackFunc;
    }

    /// <summary>
    /// Runs queued tasks on AppConst.UpdateThreadNum worker threads; their reports reach the
    /// callbacks in Update, on the main thread. Tasks: "UpdateDownload" (url, file, errNum).
    /// </summary>
    public class ThreadManager : MonoBehaviour
    {
        /// <summary>
        /// One client is shared by every worker, with a 30-second timeout.
        /// </summary>
        private static readonly HttpClient http = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Queue<ThreadEvent> events = new Queue<ThreadEvent>();
        private readonly Queue<Action> reports = new Queue<Action>();
        private readonly List<Thread> workers = new List<Thread>();
        private volatile bool stopped;

        void Start()
        {
            // At least one worker starts even when AppConst.UpdateThreadNum is zero or negative.
            for (int i = 0; i < Math.Max(1, AppConst.UpdateThreadNum); i++)
            {
                Thread t = new Thread(Work) { IsBackground = true, Name = "ThreadManager" + i };
                workers.Add(t);
                t.Start();
            }
        }

        public void AddEvent(ThreadEvent ev)
        {
            lock (events)
            {
                events.Enqueue(ev);
                // Pulse wakes one worker waiting in Work and must be called while holding the
                // lock.
                Monitor.Pulse(events);
            }
        }

        void Update()
        {
            while (true)
            {
                Action report;
                lock (reports)
                {
                    // Each report is run outside the lock, so workers can keep queuing while a
                    // callback runs; reports added meanwhile still run in this same Update.
                    if (reports.Count == 0)
                        return;
                    report = reports.Dequeue();
                }
                report();
            }
        }

        void OnDestroy()
        {
            stopped = true;
            lock (events)
            {
                Monitor.PulseAll(events);
            }
        }

        private void Work()
        {
            while (!stopped)
            {
                ThreadEvent ev;
                lock (events)
                {
                    // The count is checked again after each wake, since another worker may have
                    // taken the event first.
                    while (events.Count == 0 && !stopped)
                        Monitor.Wait(events);
                    // On stop, events still queued are left unprocessed.
                    if (stopped)
                        return;
                    ev = events.Dequeue();
                }
                switch (ev.Key)
                {
                    case "UpdateDownload":
                        OnDownloadFile(ev);
                        break;
                    default:
                        Debug.LogError("ThreadManager: unknown task " + ev.Key);
                        break;
                }
            }
        }

        private void Report(ThreadEvent ev, NotiData data)
        {
            if (ev.callBackFunc == null)
                return;
            lock (reports)
            {
                // The closure keeps this data instance until Update runs it on the main thread.
                reports.Enqueue(() => ev.callBackFunc(data));
            }
        }

        /// <summary>
        /// Downloads url into file, reporting "UpdateProgress" (file, bytes so far) and at the end
        /// "UpdateDownload" (file, AsyncCompletedEventArgs with the error if any).
        /// </summary>
        private void OnDownloadFile(ThreadEvent ev)
        {
            string url = ev.evParams[0].ToString();
            string file = ev.evParams[1].ToString();
            long received = 0;
            Exception error = null;
            try
            {
                // .Result blocks this worker until the headers arrive; the body is then streamed
                // to the file rather than buffered in memory.
                using (HttpResponseMessage resp = http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
                {
                    resp.EnsureSuccessStatusCode();
                    using (Stream input = resp.Content.ReadAsStream())
                    using (FileStream output = File.Create(file))
                    {
                        byte[] buffer = new byte[16384];
                        int n;
                        while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, n);
                            received += n;
                            // One progress report per read of at most 16384 bytes: if reads fill
                            // the buffer, a 40000-byte file reports 16384, 32768 and 40000.
                            Report(ev, new NotiData("UpdateProgress", file, received));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures surfacing through .Result arrive wrapped in AggregateException, so the
                // inner exception is reported.
                error = e is AggregateException ? e.InnerException : e;
            }
            // Both final reports are queued on success and on failure; error stays null on
            // success.
            Report(ev, new NotiData("UpdateProgress", file, received));
            Report(ev, new NotiData("UpdateDownload", file, new AsyncCompletedEventArgs(error, false, null)));
        }
    }
}
