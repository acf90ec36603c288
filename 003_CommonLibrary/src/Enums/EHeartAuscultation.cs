/*
 * Lists heart auscultation findings, each labelled by a Russian DescriptionAttribute text. Values
 * 0 to 9 are valve, septum and pericardial sounds. Values 10 to 19 reuse member names from
 * EEkgState, covering ten of its states: Normal, Basic, ABII, ABIII, WPW, TP, GTah, Fibrilation,
 * Death and GPTah.
 */
namespace CommonLibrary.Enums
{
    public enum EHeartAuscultation
    {
        /// <summary>
        /// Norma (0) and Normal (10) are separate values with different labels, and Norma is the
        /// default of this type.
        /// </summary>
        [System.ComponentModel.Description("Норма")]
        Norma = 0,
        [System.ComponentModel.Description("Аортальные стенозы")]
        AaorticStenosis = 1,
        [System.ComponentModel.Description("Дефекты межпредсердной и межжелудочковой перегородок")]
        AtrioventricularCommunication = 2,
        [System.ComponentModel.Description("ДМГП")]
        DMGP = 3,
        [System.ComponentModel.Description("Открытый артериальный проток")]
        OpenArterialProtok = 4,
        [System.ComponentModel.Description("Пролапс митрального клапана")]
        MitralValveProlapse = 5,
        [System.ComponentModel.Description("Системно-легочные анастомозы")]
        SystemicPulmonaryAnastomosis = 6,
        [System.ComponentModel.Description("Систолический шум легочного клапана")]
        SystemNoiseOfPulmoArteria = 7,
        [System.ComponentModel.Description("Митральный стеноз")]
        MitralValveStenosis = 8,
        [System.ComponentModel.Description("Шум трения перикарда")]
        PerecardNoise = 9,
        /// <summary>
        /// Numbers here do not match EEkgState. Normal is 10 here but 0 there, ABII is 12 here but
        /// 3 there, and Death is 18 here but 12 there, so converting between the two enums has to
        /// go by member name, not by casting the number.
        /// </summary>
        [System.ComponentModel.Description("Нормальное состояние")]
        Normal = 10,         // Нормальное состояние
        [System.ComponentModel.Description("Базовая смерть")]
        Basic = 11,          // Базовая смерть
        /// <summary>
        /// EEkgState members such as ABIImobI, WPWAlive and Asystol have no counterpart in this
        /// range, so a name-based conversion from EEkgState can fail for them.
        /// </summary>
        [System.ComponentModel.Description("Инфаркт миокарда передней стенки левого желудочка II тип")]
        ABII = 12,            // Инфаркт миокарда передней стенки левого желудочка II тип
        [System.ComponentModel.Description("Инфаркт миокарда передней стенки левого желудочка III тип")]
        ABIII = 13,           // Инфаркт миокарда передней стенки левого желудочка III тип
        [System.ComponentModel.Description("Синдром преждевременного возбуждения желудочков")]
        WPW = 14,             // Синдром преждевременного возбуждения желудочков
        [System.ComponentModel.Description("Трепетание предсердий")]
        TP = 15,              // Трепетание предсердий
        [System.ComponentModel.Description("Желудочковая тахикардии")]
        GTah = 16,            // Желудочковая тахикардии
        [System.ComponentModel.Description("Фибрилляция")]
        Fibrilation = 17,     // Фибрилляция
        [System.ComponentModel.Description("Смерть")]
        Death = 18,           // Смерть
        [System.ComponentModel.Description("Суправентрикулярная или AB - реципрокная тахикардия")]
        GPTah = 19            // Суправентрикулярная или AB - реципрокная тахикардия
    }
}
