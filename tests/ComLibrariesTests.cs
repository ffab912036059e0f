/*
 * Tests ThreadPools. Jobs queued with AddJob run on the given number of worker threads after
 * Start. JobOverEvent reports state -1 with the message of each job that throws, and state 0 once
 * JobCount jobs are over. One pool's report must not wait on another pool that is still busy.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ComLibraries;
using Xunit;

namespace Tests
{
    public class ThreadPoolsTests
    {
        [Fact]
        public void RunsEveryJobAndReportsOnce()
        {
            var pool = new ThreadPools(2);
            var ran = new ConcurrentBag<object[]>();
            var messages = new ConcurrentQueue<KeyValuePair<int, string>>();
            var done = new ManualResetEventSlim();
            pool.JobOverEvent += (state, message) =>
            {
                messages.Enqueue(new KeyValuePair<int, string>(state, message));
                if (state == 0) done.Set();
            };
            for (int i = 0; i < 4; i++)
                pool.AddJob(new ThreadPools.CJob { Params = i, Job = o => ran.Add((object[])o) });
            pool.AddJob(new ThreadPools.CJob { Params = "bad", Job = o => { throw new System.InvalidOperationException("job failed"); } });
            // JobCount must match the five jobs, the failing one included, for state 0 to be
            // reported.
            pool.JobCount = 5;
            pool.Start();

            Assert.True(done.Wait(10000));
            // The pause lets any late or repeated event arrive before the asserts that each
            // message came once.
            Thread.Sleep(200);
            Assert.Equal(new object[] { 0, 1, 2, 3 }, ran.Select(o => o[0]).OrderBy(p => p).ToArray());
            Assert.All(ran, o => Assert.InRange((int)o[1], 0, 4));
            Assert.Single(messages, m => m.Key == 0 && m.Value == "所有作业已完成");
            Assert.Single(messages, m => m.Key == -1 && m.Value == "job failed");
        }

        [Fact]
        public void ReportsWhileAnotherPoolIsStillRunning()
        {
            var started = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            var slowDone = new ManualResetEventSlim();
            var slow = new ThreadPools(1) { JobCount = 1 };
            slow.JobOverEvent += (state, message) => { if (state == 0) slowDone.Set(); };
            slow.AddJob(new ThreadPools.CJob { Job = o => { started.Set(); release.Wait(); } });
            slow.Start();
            Assert.True(started.Wait(10000));

            var quickDone = new ManualResetEventSlim();
            var quick = new ThreadPools(2) { JobCount = 1 };
            quick.JobOverEvent += (state, message) => { if (state == 0) quickDone.Set(); };
            quick.AddJob(new ThreadPools.CJob { Job = o => { } });
            quick.Start();
            bool reported = quickDone.Wait(10000);
            // release is set only after quick's wait, so slow's job is still blocked while quick
            // must report.
            release.Set();
            Assert.True(reported);
            Assert.True(slowDone.Wait(10000));
        }
    }
}
