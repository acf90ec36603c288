/*
 * Holds the dummy's precordial-region settings in one Precordial object and, after every change,
 * queues a command carrying the whole object, so the device receives the complete state rather
 * than a single field. The upper-impulse settings depend on each other: localization must be
 * chosen before force or area can be set, and clearing localization resets force to Normal.
 * Construction already queues the default state through ResetDefaults.
 */
using System;
using Lanlaria.Medicine.Core.DataProviders.Commands;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using Lanlaria.Medicine.Core.Infrastructure.Providers;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain;
using Lanlaria.Medicine.Domain.Dummy.PrecordialDomain.Enums;

namespace Lanlaria.Medicine.Core.Services.DummyServices
{
    public class PrecordialDomainService : IPrecordialDomainService, IDisposable
    {
        private readonly IDummyDataProvider dataProvider;

        public Precordial CurrentPrecordial { get; set; } = new Precordial(Configuration.CoreConfiguration.Default.Values.Chss);

        public PrecordialDomainService(IDummyDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
            // This queues a command during construction, so the data provider must accept commands
            // when the service is created.
            ResetDefaults();
        }

        public void SetFrequency(int frequency)
        {
            CurrentPrecordial.Frequency = frequency;
            DataExchange();
        }

        public void SetAscendingAorta(bool value)
        {
            CurrentPrecordial.AscendingAorta = value;
            DataExchange();
        }

        public void SetPulmonaryTrunkRegion(bool value)
        {
            CurrentPrecordial.PulmonaryTrunkRegion = value;
            DataExchange();
        }

        public void SetAbdominalAorta(bool value)
        {
            CurrentPrecordial.AbdominalAorta = value;
            DataExchange();
        }

        public void SetHeathbeat(HeartbeatType heartbeatType)
        {
            CurrentPrecordial.HeartbeatType = heartbeatType;
            DataExchange();
        }

        public void SetLocalizationUpperImpulse(LocalizationUpperImpulseType localizationUpperImpulseType)
        {
            CurrentPrecordial.LocalizationUpperImpulseType = localizationUpperImpulseType;

            // Choosing None puts force back to Normal, so a later localization starts from the
            // default force, while area keeps its earlier value.
            if (localizationUpperImpulseType == LocalizationUpperImpulseType.None)
            {
                CurrentPrecordial.ForceUpperImpulseType = ForceUpperImpulseType.Normal;
            }
            DataExchange();
        }

        public void SetForceUpperImpulse(ForceUpperImpulseType forceUpperImpulseType)
        {
            // Force and area are rejected while localization is None; the exception is thrown
            // before anything is changed or sent.
            if(CurrentPrecordial.LocalizationUpperImpulseType == LocalizationUpperImpulseType.None)
                throw new Exception("First select Localization Upper Impulse Type");
            
            CurrentPrecordial.ForceUpperImpulseType = forceUpperImpulseType;
            DataExchange();
        }

        public void SetAreaUpperImpulse(AreaUpperImpulseType areaUpperImpulseType)
        {
            if (CurrentPrecordial.LocalizationUpperImpulseType == LocalizationUpperImpulseType.None)
                throw new Exception("First select Localization Upper Impulse Type");

            CurrentPrecordial.AreaUpperImpulseType = areaUpperImpulseType;
            DataExchange();
        }

        public void SetViewHeartRegion(ViewHeartRegionType heartRegionType)
        {
            CurrentPrecordial.HeartRegionType = heartRegionType;
            DataExchange();
        }

        public void SetScenario(Precordial precordial)
        {
            // Replaces every setting at once, including the ones the setters guard, so the
            // localization rule is not checked here.
            CurrentPrecordial = precordial;
            DataExchange();
        }

        public void TurnOffAll()
        {
            // Localization goes to None, but force, area, heartbeat, heart region and frequency
            // keep their values.
            CurrentPrecordial.AbdominalAorta = false;
            CurrentPrecordial.LocalizationUpperImpulseType = LocalizationUpperImpulseType.None;
            CurrentPrecordial.AscendingAorta = false;
            CurrentPrecordial.PulmonaryTrunkRegion = false;

            DataExchange();
        }


        private void DataExchange()
        {
            dataProvider.AddCommand(CommandCreator.CreatePrecordialCommand(CurrentPrecordial));
        }
        
        public void ResetDefaults()
        {
            // Rebuilds the state from the configured Chss value, discarding every earlier setting.
            CurrentPrecordial = new Precordial(Configuration.CoreConfiguration.Default.Values.Chss);
            DataExchange();
        }

        public void Dispose()
        {
        }
    }
}
