using System;
using System.Collections.Generic;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Timer = System.Timers.Timer;

namespace Lanlaria.Medicine.Core.Cpr
{

    /// <summary>
    /// Runs one Session per entry in the student-manikin dictionary; all of them share the same
    /// subscriber.
    /// </summary>
    public class CprSessionService : ICprSessionService
    {
        private readonly IDummyDataProvider dataProvider;

        private bool sessionIsPlays;
        #region Fields

        private List<Session> sessions;
        #endregion
        private IReadOnlyDictionary<string, Student>  manekenDictionary;
        private Timer timer;
        private readonly object syncObject = new object();

        public CprSessionService(IDummyDataProvider manekenDataProvider)
        {
            this.dataProvider = manekenDataProvider;
        }

        public void StartSession(string sessionId, IReadOnlyDictionary<string, Student> studentManekenDictionary ,ISessionSnapshotSubscriber subscriber)
        {
            lock (syncObject)
            {
                if (sessionIsPlays)
                {
                    throw new InvalidOperationException("Session was started");
                }

                sessionIsPlays = true;
                manekenDictionary = studentManekenDictionary;
                sessions = new List<Session>();

                CreateManekenGroup(subscriber);
            }
        }
        
        /// <summary>
        /// Like StartSession, but it schedules a single automatic stop after the given number of
        /// milliseconds.
        /// </summary>
        public void StartSessionWithTime(string sessionId, IReadOnlyDictionary<string, Student> studentManekenDictionary ,ISessionSnapshotSubscriber subscriber, int timeMilliseconds)
        {
            lock (syncObject)
            {
                StartSession(sessionId, studentManekenDictionary, subscriber);

                InitTimer(timeMilliseconds);
            }
        }

        /// <summary>
        /// Throws when called again after the timer has already stopped the sessions. A stop by
        /// hand drops the timer, so it stops nothing later.
        /// </summary>
        public void StopAllSessions()
        {
            lock (syncObject)
            {
                if (!sessionIsPlays)
                    throw new InvalidOperationException("Session was not started");

                sessionIsPlays = false;
                timer?.Dispose();
                timer = null;
                foreach (var session in sessions)
                    session.Stop();
            }
        }

        /// <summary>
        /// AutoReset is false, so the timer fires once. An exception thrown from the Elapsed
        /// handler is swallowed by System.Timers.Timer.
        /// </summary>
        private void InitTimer(int timeMilliseconds)
        {
            timer = new Timer(timeMilliseconds);
            timer.Elapsed += StopAllSessions;
            timer.AutoReset = false;
            timer.Enabled = true;
            timer.Start();
        }

        private void StopAllSessions(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (syncObject)
            {
                // Only the timer of the running sessions stops them.
                if (sender == timer)
                    StopAllSessions();
            }
        }

        private void CreateManekenGroup(ISessionSnapshotSubscriber subscriber)
        {
            foreach (var keyValuePair in manekenDictionary)
            {
                sessions.Add(new Session(dataProvider, subscriber));
            }
        }
        
       
    }
}
