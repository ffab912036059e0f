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
            pool.JobCount = 5;
            pool.Start();

            Assert.True(done.Wait(10000));
            Thread.Sleep(200);
            Assert.Equal(new object[] { 0, 1, 2, 3 }, ran.Select(o => o[0]).OrderBy(p => p).ToArray());
            Assert.All(ran, o => Assert.InRange((int)o[1], 0, 4));
            Assert.Single(messages, m => m.Key == 0 && m.Value == "所有作业已完成");
            Assert.Single(messages, m => m.Key == -1 && m.Value == "job failed");
        }
    }
}
