namespace Lanlaria.Medicine.Core.DataProviders.Commands
{
    /// <summary>
    /// Команды, отправленные манекену.
    /// </summary>
    public enum OutgoingDummyCommand
    {
        /// <summary>
        /// Потоотделение.
        /// </summary>
        Sweat = 1,

        /// <summary>
        /// Моргание.
        /// </summary>
        Winking = 2,

        /// <summary>
        /// Зрачки.
        /// </summary>
        Pupils = 3,

        /// <summary>
        /// Цианоз.
        /// </summary>
        Cyanosis = 4,

        /// <summary>
        /// Звук.
        /// </summary>
        Sound = 5,

        /// <summary>
        /// Отладчик.
        /// </summary>
        Debug = 6,

        /// <summary>
        /// Экскурсия грудной клетки.
        /// </summary>
        Excursion = 7,

        /// <summary>
        /// Приемник.
        /// </summary>
        Resiever = 8,

        /// <summary>
        /// Пульс.
        /// </summary>
        Pulse = 14,

        /// <summary>
        /// Прекардиальный удар.
        /// </summary>
        Precardial = 13,

        /// <summary>
        /// Подсветка аускультации.
        /// </summary>
        AuskultationBacklight = 16,

        ///<summary>
        /// Аускультация.
        /// </summary>
        Auscultation = 17,
    }
}
