/*
 * Polls the condition every 10 ms and returns true once it holds, or false once the limit, 30
 * seconds by default, has passed.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace RobotPatient.Tests
{
    internal static class Wait
    {
        public static bool Until(Func<bool> condition, int milliseconds = 30000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Checked only after a failed poll, so the condition is always evaluated at least
                // once, even with a zero limit.
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
