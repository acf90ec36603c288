/*
 * Russian display strings: the scenario titles that Protocol.Start picks from, plus a label for
 * each robot state. The fields are public static and assignable, so a change affects every later
 * reader.
 */
using CommonLibrary.Enums;

namespace CommonLibrary.Information
{
    public static class TextInformation
    {
        public static string BasicReanimation = "БАЗОВАЯ РЕАНИМАЦИЯ";
        public static string FullReanimationABII = "КЛИНИЧЕСКАЯ РЕАНИМАЦИЯ. Атриовентрикулярная блокада (2 степени Мобитц II).";
        public static string FullReanimationABIII = "КЛИНИЧЕСКАЯ РЕАНИМАЦИЯ. Атриовентрикулярная блокада (3 степени, полная АВ блокада).";
        public static string FullReanimationWPW = "КЛИНИЧЕСКАЯ РЕАНИМАЦИЯ. Ребенок с Вольф-Паркинсон-Вайт синдромом.";
        public static string FullReanimationTP = "КЛИНИЧЕСКАЯ РЕАНИМАЦИЯ. Трепетание предсердий (3:1).";
        public static string FullReanimationFibril = "КЛИНИЧЕСКАЯ РЕАНИМАЦИЯ. Фибрилляция желудочков.";
        public static string FullReanimationGTah = "КЛИНИЧЕСКАЯ РЕАНИМАЦИЯ. Желудочковая пароксизмальная тахикардия.";
        /// <summary>
        /// Title used by Protocol.Start for a scenario that has no case of its own.
        /// </summary>
        public static string NoScenarioName = "НЕ ВЫБРАН";
        /// <summary>
        /// Alive, Dead, Reanimation and Defibrilation each have a label, and any other value gets
        /// the unknown label. The Defibrilation label matches the opening words of each
        /// full-reanimation title above.
        /// </summary>
        public static string GetRobotState(ERobotState state)
        {
            switch (state)
            {
                case ERobotState.Alive:
                    return "ПАЦИЕНТ ЖИВ";
                case ERobotState.Dead:
                    return "ПАЦИЕНТ МЕРТВ";
                case ERobotState.Reanimation:
                    return "РЕАНИМАЦИЯ";
                case ERobotState.Defibrilation:
                    return "КЛИНИЧЕСКАЯ РЕАНИМАЦИЯ";
                default:
                    return "НЕИЗВЕСТНО";
            }
        }



    }
}
