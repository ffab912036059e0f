/*
 * Runs queued delegate jobs on a fixed number of background worker threads. Callers add CJob items
 * with AddJob, set JobCount to the number of jobs, then call Start, which launches ThreadCount
 * workers running ThreadRun. Each worker takes jobs from the front of the list under the static
 * lock and calls the job's delegate. Results are reported through JobOverEvent. A worker stops the
 * first time it finds the list empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace ComLibraries
{
    public class ThreadPools
    {
        public ThreadPools() { }
        /// <summary>
        /// Sets how many workers Start launches; the parameterless constructor keeps the default of
        /// 5.
        /// </summary>
        public ThreadPools(int threadcount)
        {
            this.ThreadCount = threadcount;
        }
        /// <summary>
        /// ThreadRun passes an object[] whose first item is CJob.Params and whose second is the
        /// list length after this job was removed.
        /// </summary>
        public delegate void delegateJob(object objs);
        public class CJob
        {
            private delegateJob _job;
            public delegateJob Job
            {
                get { return _job; }
                set { _job = value; }
            }
            private object _param;
            public object Params
            {
                get { return _param; }
                set { _param = value; }
            }
        }
        /// <summary>
        /// state is 0 when all jobs are done, 1 when a worker stops, and -1 when a job threw, with
        /// the exception message.
        /// </summary>
        public delegate void delegateJobMessage(int state, string message);
        public event delegateJobMessage JobOverEvent;
        public int ThreadCount
        {
            get { return _threadcount; }
            set { _threadcount = value; }
        }
        /// <summary>
        /// AddJob does not change this; each dequeue subtracts one, so the completion message needs
        /// it set to the number of jobs added, e.g. 3 jobs with JobCount 3 reach 0 after the third
        /// dequeue.
        /// </summary>
        public int JobCount
        {
            get { return _jobcount; }
            set { _jobcount = value; }
        }
        List<CJob> joblist = new List<CJob>();
        List<ThreadState> ThreadList = new List<ThreadState>();
        int _threadcount = 5;
        private int _jobcount;
        /// <summary>
        /// Running-job count of this pool instance.
        /// </summary>
        private int jobrun = 0;
        public int AddJob(CJob job)
        {
            lock (lck)
            {
                joblist.Add(job);
            }

            // Count is read after the lock is released, so it can already reflect removals by
            // running workers.
            return joblist.Count;
        }
        public void Start()
        {
            // Workers exit once the list is empty, so jobs added after they finish are not run.
            for (int i = 0; i < ThreadCount; i++)
            {
                ThreadState ts = new ThreadState();
                ts.ThreadNo = i;
                Thread t = new Thread(new ParameterizedThreadStart(ThreadRun));
                t.IsBackground = true;
                ts.MyThread = t;
                ts.State = 0;
                t.Start(i);
            }
        }
        /// <summary>
        /// Static lock shared across all instances; guards each pool's joblist, jobrun and JobCount.
        /// </summary>
        private static object lck = new object();
        private void ThreadRun(object obj)
        {
            int threadno = int.Parse(obj.ToString());
            while (true)
            {
                if (joblist.Count > 0)
                {
                    CJob job = null;
                    lock (lck)
                    {
                        // Re-checked under the lock because another worker may have taken the last
                        // job since the unlocked check; continue leaves the lock and loops again.
                        if (joblist.Count == 0)
                        {
                            continue;
                        }
                        job = joblist[0];
                        joblist.RemoveAt(0);
                        jobrun += 1;
                        this.JobCount -= 1;
                    }
                    // A null entry, from AddJob(null), still counts as dequeued; jobrun is undone
                    // here so the completion test can still pass.
                    if (job == null)
                    {
                        lock (lck)
                        {
                            jobrun -= 1;
                        }
                    }
                    else
                    {
                        try
                        {
                            if (job.Job != null)
                            {
                                job.Job(new object[] { job.Params, joblist.Count });
                            }
                        }
                        catch (Exception ex)
                        {
                            SendMessage(-1, ex.Message);
                        }
                        finally
                        {
                            // Runs whether or not the job threw, so jobrun stays balanced.
                            lock (lck)
                            {
                                jobrun -= 1;
                            }
                        }
                    }
                }
                else
                {
                    lock (lck)
                    {
                        // Moving JobCount to -1 makes this true for only the first idle worker, so
                        // the completion message is sent once.
                        if (this.JobCount == 0 && jobrun == 0)
                        {
                            this.JobCount -= 1;
                            SendMessage(0, "所有作业已完成");
                        }
                    }
                    SendMessage(1, System.Threading.Thread.CurrentThread.ManagedThreadId + " 停止");
                    System.Threading.Thread.CurrentThread.Abort();
                }
            }
        }
        private void SendMessage(int state, string message)
        {
            // Handlers run on the worker thread that raised the event, so several workers may call
            // them at once.
            if (JobOverEvent != null)
            {
                JobOverEvent(state, message);
            }
        }
        public class ThreadState
        {
            private int _threadno;
            public int ThreadNo
            {
                get { return _threadno; }
                set { _threadno = value; }
            }
            private Thread _thread;
            public Thread MyThread
            {
                get { return _thread; }
                set { _thread = value; }
            }
            private int _state;
            public int State
            {
                get { return _state; }
                set { _state = value; }
            }
        }
    }
}
