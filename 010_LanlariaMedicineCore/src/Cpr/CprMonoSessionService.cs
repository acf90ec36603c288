/*
 * Runs one CPR session at a time. StartSession builds a Session from the data provider and
 * subscriber, SetStudentId (also exposed as a JSON-RPC method) records the student, and
 * StopSession stops the Session and returns its collected data stamped with that id. The played
 * flag enforces the order: a second start, or a stop without a start, throws
 * InvalidOperationException.
 */
using AustinHarris.JsonRpc;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Cpr;
using System;
using System.Timers;
using Timer = System.Timers.Timer;
using Serilog;

namespace Lanlaria.Medicine.Core.Cpr
{
    public class CprMonoSessionService : ICprMonoSessionService
    {
        private bool played;

        private Session Session;
        private readonly IDummyDataProvider dataProvider;
		private int currentStudentId;
        
        /// <summary>
        /// Reads the current Session, so it needs a prior StartSession. StopSession calls it only
        /// after Session.Stop.
        /// </summary>
        private SessionData GetAllDatas()
        {
            return new SessionData
            {
                ManekenDatas = Session.AllManekenDatas,
                StartTime = Session.CprSession.StartTime,
                StopTime = Session.CprSession.StopTime,
                CompressionCount = Session.CprSession.CycleCompressionCount,
                VentilationCount = Session.CprSession.CycleVentilationCount

            };
        }
        
        public CprMonoSessionService(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }
        
        public void StartSession(ISessionSnapshotSubscriber subscriber)
        {
            if (played)
            {
                throw new InvalidOperationException("Session was started");
            }

            played = true;

            Session = new Session(dataProvider, subscriber);
        }

        [JsonRpcMethod]
        public void SetStudentId(int studentId)
        {
            // The id is not cleared by StopSession, so a later session stopped without a new
            // SetStudentId reports the previous student.
            currentStudentId = studentId;
        }
        
        public SessionData StopSession()
        {
            if (!played)
            {
                throw new InvalidOperationException("Session was not started");
            }

            played = false;

            Session.Stop();
            
            
            var data = GetAllDatas();
			data.StudentId = currentStudentId;
            return data;
        }
    }
}
