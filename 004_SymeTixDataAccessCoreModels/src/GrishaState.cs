using System;

namespace SymeTix.DataAccessCore.Models
{
    /// <summary>
    /// Indicator snapshot of the manikin for one task; every indicator starts Inactive and every
    /// flag starts false.
    /// </summary>
    public class GrishaState
    {
        /// <summary>
        /// Состояние индикатора
        /// </summary>
        public enum EIndicatorState
        {
            Inactive,
            Normal,
            Good,
            Bad
        }


        /// <summary>
        /// Inactive means the indicator plays no part in the task, unlike Normal, which is an
        /// active neutral reading.
        /// </summary>
        public EIndicatorState Head { get; set; } = EIndicatorState.Inactive;
        public EIndicatorState Pulse { get; set; } = EIndicatorState.Inactive;
        public EIndicatorState Breath { get; set; } = EIndicatorState.Inactive;
        public EIndicatorState Xiphoid { get; set; } = EIndicatorState.Inactive;
        public EIndicatorState Ribs { get; set; } = EIndicatorState.Inactive;
        public EIndicatorState Eyes { get; set; } = EIndicatorState.Inactive;
        public bool Bleeding { get; set; } = false;
        public EIndicatorState Predicardial { get; set; } = EIndicatorState.Inactive;
        public EIndicatorState MinPainBorder { get; set; } = EIndicatorState.Inactive;
        public EIndicatorState MaxPainBorder { get; set; } = EIndicatorState.Inactive;
        public bool Error { get; set; } = false;
        //Является ли положение тела горизонтальным
        public bool BodyPosition { get; set; } = false;
        // Жив ли пациент
        public bool IsPatientAlive { get; set; } = false;
        public bool HeartMassage { get; set; } = false;
        //Число, указывающее на то, к какому заданию относится данное состояние
        public int DummyID { get; set; } = 0;
        // Указывает, так сказать на тип задания(Тангаж, трахея и т.д.)
        public int TaskNumber { get; set; } = 0;
        /// <summary>
        /// No default is given, so it stays at DateTime.MinValue until assigned.
        /// </summary>
        public DateTime TimeLeft { get; set; }
    }
}
