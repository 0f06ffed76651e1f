/*
 * Checks TimeoutReleasingMutex from outside through CanTake, which tries the same named mutex for
 * 200 ms on a pool thread. One uniquely named mutex is held, released and taken again, then a
 * second instance holds it until its 300 ms timeout passes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NUnit.Framework;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Tests.Utils
{
    /// <summary>
    /// The service's upgrade mutex: others can't take it while it is held, and can once it is released or its
    /// timeout passed.
    /// </summary>
    [TestFixture]
    public class TimeoutReleasingMutexTests
    {
        private static bool CanTake(string name)
        {
            // A named Mutex can be re-entered by the thread that owns it, so the attempt runs on a
            // pool thread to act as another holder.
            return Task.Run(() =>
            {
                using (var mutex = new Mutex(false, name))
                {
                    if (!mutex.WaitOne(TimeSpan.FromMilliseconds(200)))
                        return false;
                    mutex.ReleaseMutex();
                    return true;
                }
            }).Result;
        }

        [Test]
        public void HeldUntilReleasedOrTimedOut()
        {
            // A fresh GUID keeps this system-wide name from clashing with other runs.
            string name = "upgrade-" + Guid.NewGuid().ToString("N");
            var held = new TimeoutReleasingMutex(name, TimeSpan.FromMinutes(5));
            Assert.IsFalse(CanTake(name));
            held.Release();
            Thread.Sleep(200);
            Assert.IsTrue(CanTake(name));

            new TimeoutReleasingMutex(name, TimeSpan.FromMilliseconds(300));
            Assert.IsFalse(CanTake(name));
            Thread.Sleep(600);
            Assert.IsTrue(CanTake(name));
        }
    }
}
