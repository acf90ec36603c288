/*
 * Lists the X-ray findings that can be chosen, numbered 0 to 30 without gaps. Each member carries
 * a Russian DescriptionAttribute label for display. There are two normal entries, NormaHeart (6)
 * and NormaLungs (21), so no single value stands for a normal film, and code that checks for
 * normal must test both.
 */
using System.ComponentModel;

namespace CommonLibrary.Enums
{
    /// <summary>
    /// The default value is AnevrizmaChestAorta (0), not a normal entry, so an unset field reads as
    /// a finding.
    /// </summary>
    public enum ERoentgenInspection
    {
        [Description("Анивризма грудной аорты")]
        AnevrizmaChestAorta = 0,
        /// <summary>
        /// AortalStenosis (1) and AortalStenosisII (2) carry the identical label, so turning a
        /// label back into a value by its text cannot tell these two apart. Keep the member name or
        /// number when the exact finding matters.
        /// </summary>
        [Description("Аортальный стеноз")]
        AortalStenosis = 1,
        [Description("Аортальный стеноз")]
        AortalStenosisII = 2,
        [Description("Гипертоническая болезнь")]
        Gipertonicdisease = 3,
        [Description("Конфигурация сердца митральная")]
        MitralConfigurationOfHeart = 4,
        [Description("Митральный стеноз")]
        MitralStenosis = 5,
        [Description("Норма. Сердце")]
        NormaHeart = 6,
        [Description("Перикардит в плевре")]
        PericarditInPlevra = 7,
        [Description("Перикардит")]
        Pericardit = 8,
        [Description("Сосуды  сердца. Аномалии сосудов")]
        VascularMalformation = 9,
        [Description("Саркоидоз II")]
        SarcoidozII = 10,
        [Description("Саркоидоз III")]
        SarcoidozIII = 11,
        [Description("Саркоидоз IV ")]
        SarcoidozIV = 12,
        [Description("Абсцесс легкого. Рентгенограмма в прямой проекции")]
        AbscessLung = 13,
        [Description("Бронхиоатрезия")]
        BronchioAtrezia = 14,
        [Description("Бронхо-альвеолярный рак")]
        BronhoalveolCancer = 15,
        [Description("Диссиминированный туберкулез")]
        DissemeniaTuberculez = 16,
        [Description("Пневмония легионеллезная")]
        LegioneliziaPnevmoniz = 17,
        [Description("Гепатит")]
        Mediastenit = 18,
        [Description("Милиарный туберкулез")]
        MilliarTuberculez = 19,
        [Description("Пневмония.Заднебазальный сегментит")]
        BottomPnevmonia = 20,
        [Description("Норма. Легкие")]
        NormaLungs = 21,
        [Description("Рак легких")]
        CancerII = 22,
        [Description("Рак центральной верхней правой доли бронха")]
        Carcinoma = 23,
        [Description("Рак с метастазами")]
        CancerWithMethastazes = 24,
        [Description("Пневмония")]
        Pnevmonia = 25,
        [Description("Пневмоторакс")]
        Pnevmothorax = 26,
        [Description("Пневмония средней доли легкого")]
        MiddlePnevmonia = 27,
        [Description("Туберкулез")]
        Tuberculez = 28,
        [Description("Тромбоэмболия легочной артерии")]
        Tela = 29,
        [Description("Хламидиозная пневмония")]
        HlamidiozPnevmonia = 30
    }
}
