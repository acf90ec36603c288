/*
 * Records one CPR session from a manikin data provider and keeps a subscriber informed. The
 * two-argument constructor starts the CprSession and subscribes to the provider's CprReceived
 * event. Each sample is then stored raw, clamped and rescaled, written into the CprSession, and
 * followed by a fresh snapshot pushed to the subscriber. Stop notifies the subscriber, detaches
 * from the provider and stops the CprSession if it is still running.
 */
using System;
using System.Collections.Generic;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Cpr;
using Lanlaria.Medicine.Domain.Cpr.Session;
using Lanlaria.Medicine.Domain.Cpr.Snapshot;

namespace Lanlaria.Medicine.Core.Cpr
{
    public class Session
    {
        /// <summary>
        /// Список сохраненных данных манекена
        /// </summary>
        public List<ManekenData> AllManekenDatas { get; } = new List<ManekenData>();

        public CprSession CprSession;
        private readonly ISessionSnapshotSubscriber subscriber;
        private readonly IDummyDataProvider dataProvider;
        private readonly CprModuleConfiguration configuration = CprModuleConfiguration.GetInstance();
        private readonly CprModuleConfiguration config;
        /// <summary>
        /// These hold the largest raw ventilation and compression values seen, taken before any
        /// clamping.
        /// </summary>
        private int maxV;
        private int maxC;

        /// <summary>
        /// Создает новую сессию СЛР. Обязательно нужно запустить методом Start, иначе счетчик не будет работать.
        /// </summary>
        public Session()
        {
            // This constructor neither starts the CprSession nor subscribes to a provider, so
            // samples arrive only through direct calls to DataProviderOnCprReceived.
            config = CprModuleConfiguration.GetInstance();
            CprSession = new CprSession(configuration.CprConfiguration.CompressionCount, configuration.CprConfiguration.VentilationCount);
        }

        /// <summary>
        /// Создает новую сессию СЛР, которая сразу начинает записывать данные. Вызов метода Start не нужен.
        /// </summary>
        /// <param name="dataProvider">Провадйдер данных для работы с компрессионным манекеном</param>
        public Session(IDummyDataProvider dataProvider, ISessionSnapshotSubscriber subscriber)
        {
            this.dataProvider = dataProvider;
            this.subscriber = subscriber;
            config = CprModuleConfiguration.GetInstance();
            CprSession = new CprSession(configuration.CprConfiguration.CompressionCount, configuration.CprConfiguration.VentilationCount);
            CprSession.Start();

            this.dataProvider.CprReceived += DataProviderOnCprReceived;
            
        }

        public void DataProviderOnCprReceived(ManekenData manekenData)
        {
            // The sample is stored before the null check, so null entries also land in this list.
            // TransformVariable later writes to the same instance, so stored entries show the
            // clamped and zeroed values.
            AllManekenDatas.Add(manekenData);

            if (manekenData == null)
                return;
            if (manekenData.Ventilation > maxV)
            {
                maxV = manekenData.Ventilation;
            }

            if (manekenData.Compression > maxC)
            {
                maxC = manekenData.Compression;
            }

            CprSession.Write(TransformVariable(manekenData));

            // A new snapshot is built after every written sample and sent only when a subscriber
            // was given.
            subscriber?.OnSnapshot(CprSession.BuildSnapshot(configuration.SnapshotConfiguration()));
        }

        private ManekenData TransformVariable(ManekenData manekenData)
        {
            if (manekenData.Compression > config.MaxCompression)
            {
                manekenData.Compression = config.MaxCompression;
            }

            if (manekenData.Ventilation > config.MaxVentilation)
            {
                manekenData.Ventilation = config.MaxVentilation;
            }

            // Values at or below the configured minimum are set to zero.
            if (manekenData.Compression <= config.MinCompression)
            {
                manekenData.Compression = 0;
            }

            if (manekenData.Ventilation <= config.MinVentilation)
            {
                manekenData.Ventilation = 0;
            }

            // Compression is rescaled from 0..MaxCompression to 0..60, and ventilation from
            // 0..MaxVentilation to 0..1000. With MaxCompression 200, a raw 100 becomes 30.
            var compression = LinearTransformation(manekenData.Compression, 0, 60, 0,
                config.MaxCompression);
            var ventilation = LinearTransformation(manekenData.Ventilation, 0, 1000, 0,
                config.MaxVentilation);

            // When both channels are non-zero, only the larger scaled value is kept and the other
            // is zeroed in both the scaled and raw fields. On a tie, compression is the one
            // zeroed.
            if (Math.Abs(compression) > 1e-08 && Math.Abs(ventilation) > 1e-08)
            {
                if (compression > ventilation)
                {
                    ventilation = 0;
                    manekenData.Ventilation = 0;
                }
                else
                {
                    compression = 0;
                    manekenData.Compression = 0;
                }
            }

            // The scaled values are truncated to int in a new ManekenData that keeps the original
            // Id, Hands and timestamp.
            return new ManekenData(manekenData.Id, (int)compression, manekenData.Hands,
                (int)ventilation, manekenData.DateTime);
        }

        /// <summary>
        /// Остановить сессию записи. Так же, это сообщит об этом всем подписчикам и провайдерам данных.
        /// </summary>
        public void Stop()
        {
            subscriber?.OnSessionEnd();

            if (dataProvider != null)
            {
                dataProvider.CprReceived -= DataProviderOnCprReceived;
            }

            // This check keeps the CprSession from being stopped twice, though the subscriber is
            // still notified on every Stop call.
            if (!CprSession.StopTime.HasValue)
            {
                CprSession.Stop();
            }
        }

        private double LinearTransformation(double current,double currentMin, double currentMax, double minHardware, double maxHardware)
        {
            // Throws when either range is empty, for example when MaxCompression or MaxVentilation
            // is configured as 0.
            if (Math.Abs(maxHardware - minHardware) < 1e-09 || Math.Abs(currentMin - currentMax) < 1e-09)
                throw new InvalidOperationException("max == min");
            // Maps current from the hardware range onto the target range and clamps negative
            // results to 0.
            return Math.Max((current - minHardware) / (maxHardware - minHardware) * (currentMax - currentMin) + currentMin, 0);
        }
    }
}
