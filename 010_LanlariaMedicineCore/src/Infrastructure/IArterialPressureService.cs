using Lanlaria.Medicine.Domain.ArterialPressure;

using System;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    /// <summary>
    /// Controls blood pressure measurement and palpation on the arm device.
    /// </summary>
    public interface IArterialPressureService
    {
        /// <summary>
        /// Raised with an integer pressure value while pressure rises.
        /// </summary>
        event Action<int> PressureIncreased;
        Pulsometry CurrentPulsometry { get; set; }
        /// <summary>
        /// Запуск случайного измерения артериального давления
        /// </summary>
        /// <param name="pulsometry">Пулсометрия</param>
        void StartPulsometry(Pulsometry pulsometry);

        /// <summary>
        /// Остановка измерения артериального давления
        /// </summary>
        void StopPulsometry();

        /// <summary>
        /// Запуск пальпации
        /// </summary>
        /// <param name="pulsometry">Пулсометрия</param>
        void StartPalpation(Pulsometry pulsometry);

        /// <summary>
        /// Прерывание пальпации
        /// </summary>
        void StopPalpation();

        /// <summary>
        /// Возвращает текущую пулсометрию
        /// </summary>
        Pulsometry GetPulsometry();
    }
}
