namespace Lanlaria.Medicine.Core.DataProviders.Commands
{
    /// <summary>
    /// Команды, приходящие с манекена.
    /// </summary>
    public enum IncomingDummySignal
    {
        /// <summary>
        /// Видео номер.
        /// </summary>
        VideoNumber = 0,

        /// <summary>
        /// Состояние манекена.
        /// </summary>
        DummyState = 9,

        /// <summary>
        /// СЛР.
        /// </summary>
        Cpr = 10,

        /// <summary>
        /// Освещенность.
        /// </summary>
        Illumination = 11,

        /// <summary>
        /// Насос.
        /// </summary>
        PumpPressure = 12,

        /// <summary>
        /// Напряжение пульса.
        /// </summary>
        PulseVoltage = 15,

        /// <summary>
        /// Состояние аккомулятора.
        /// </summary>
        BatteryСharge = 17,

        ///<summary>
        /// Артериальное давление.
        /// </summary>
        ArterialPressure = 18,

        ///<summary>
        /// Аускультация.
        /// </summary>
        Auscultation = 19,
    }
}
