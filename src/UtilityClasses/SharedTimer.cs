/*
 * Runs a callback on thread-pool threads through System.Threading.Timer. Start creates the timer,
 * Stop pauses it and ReleaseMemory disposes it. Host only labels the log line written when the
 * callback throws.
 */
using System;
using System.Threading;

namespace ZenraVel.UtilityClasses
{
    // A repeating timer that runs its callback every interval until stopped (the table's reconnect attempts).
    public class SharedTimer
    {
        readonly TimeSpan Interval;
        readonly Action Callback;
        readonly bool RunAtStart;
        readonly string Host;
        Timer ObjTimer;

        public SharedTimer(TimeSpan interval, Action callback, bool runAtStart, string host)
        {
            Interval = interval;
            Callback = callback;
            RunAtStart = runAtStart;
            Host = host;
        }

        public SharedTimer Start()
        {
            ObjTimer?.Dispose();
            // Disposing any earlier timer first means calling Start twice leaves one timer. With
            // RunAtStart the first tick fires at once instead of after one Interval.
            ObjTimer = new Timer(_ => Tick(), null, RunAtStart ? TimeSpan.Zero : Interval, Interval);
            return this;
        }

        void Tick()
        {
            try
            {
                Callback();
            }
            catch (Exception ex)
            {
                // The exception is caught here, so a failing callback is only logged and the timer
                // keeps ticking.
                ModCommon.TraceLog("Error SharedTimer " + Host + " " + ex.Message);
            }
        }

        public void Stop()
        {
            ObjTimer?.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void ReleaseMemory()
        {
            ObjTimer?.Dispose();
            ObjTimer = null;
        }
    }
}
