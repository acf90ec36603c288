/*
 * Lookup table from each EMessage to the Russian text shown for it. The entries from
 * UnconsciousCheckMistake to AutoDefibrilationMistake report errors, and the later ones confirm a
 * step. None maps to an empty string.
 */
using System.Collections.Generic;
using CommonLibrary.Util;

namespace CommonLibrary.Protocol
{
    public static class Messages
    {
        /// <summary>
        /// Indexing with a value that has no entry throws KeyNotFoundException, and TryGetValue
        /// avoids that. A duplicate key in this initializer would throw when the type is first
        /// used. The field is not readonly, so callers can change or replace the table.
        /// </summary>
        public static Dictionary<EMessage, string> Dictionary = new Dictionary<EMessage, string>()
        {
            {EMessage.None, ""},
            {EMessage.UnconsciousCheckMistake, "Не было определелено наличие реакции на окружающее!"},
            {EMessage.HelpCallMistake, "Не было призыва на помощь!"},
            {EMessage.BreathWaysMistake, "Не очищены дыхательные пути!"},
            {EMessage.HeadMistake, "Не запрокинута голова!"},
            {EMessage.AirVolumeMistake, "Недостаточный объем вдоха!"},
            {EMessage.BreathWaysCheckMistake, "Не выполнена проверка дыхательных путей!"},
            {EMessage.ActionsOrderMistake, "Неверный порядок действий!"},
            {EMessage.NoEffectiveReanimation, "Неэффективная реанимация!"},
            {EMessage.ElectrodesMistake, "Не выполнена установка электродов ЭКГ!"},
            {EMessage.CardiostimulatorMistake, "Неверные настройки кардиостимулятора!"},
            {EMessage.DifibrilatorModeMistake, "Выставлен неверный режим дефибриллятора!"},
            {EMessage.AutoDefibrilationMistake, "Неверные настройки автоматической наружной дефибрилляции!"},
            {EMessage.UnconsciousCheck, "Определено отсутствие реакции на окружающее."},
            {EMessage.HelpCall, "Призыв на помощь."},
            {EMessage.BreathWays, "Дыхательные пути очищены."},
            {EMessage.BreathWaysCheck, "Выполнена проверка дыхательных путей."},
            {EMessage.HeartMassage, "Проведен массаж сердца."},
            {EMessage.Ventilation, "Проведена вентиляция легких."},
            {EMessage.Stage, "Этап СЛР пройден."}
        };
        

    }
}
