/*
 * Lists the ECG findings that can be picked for inspection, numbered 0 to 18 without gaps. Each
 * member carries a Russian DescriptionAttribute text that reflection-based code can read as its
 * display label, while the member name stays the stable identifier.
 */
using System.ComponentModel;

namespace CommonLibrary.Enums
{
    /// <summary>
    /// The default value is 0, so a field of this type that is never set reads as AbI, an acute
    /// infarction, rather than Norma.
    /// </summary>
    public enum EEkgInspection
    {
        [Description("Острый  инфаркт")]
        AbI = 0,
        [Description("Инфаркт с распространенным поражением")]
        AbFull = 1,
        [Description("Частая желудочковая экстрасистолия")]
        VPV = 2,
        [Description("Пароксизмальная тахикардия")]
        GTah = 3,
        /// <summary>
        /// Norma sits at 4, among the abnormal findings, so a normal reading cannot be detected by
        /// comparing against zero.
        /// </summary>
        [Description("Норма")]
        Norma = 4,
        [Description("Трепетание предсердия")]
        TP = 5,
        [Description("Фибрилляция предсердии")]
        Fibril = 6,
        [Description("Cинусовая брадикардия")]
        SinusBradicard = 7,
        [Description("Блокада левой ножки пучка Гиса")]
        LeftLegBlock = 8,
        [Description("Блокада правой ножки пучка Гиса")]
        RightLegBlock = 9,
        [Description("Блокада правой и левой ножек пучка Гиса")]
        LeftAndRightLegBlock = 10,
        [Description("Гипертрофия миокарда левого желудочка")]
        GipertrophMiocard = 11,
        [Description("Групповая желудочковая экстрасистолия")]
        GExtraSystolia = 12,
        [Description("Инфаркт миокарда передней стенки левого желудочка")]
        InfarktMiocard = 13,
        [Description("Суправентикулярная тахикардия")]
        AboveGTah = 14,
        [Description("Острый перикардит")]
        SharpPericard = 15,
        [Description("Инфаркт миокарда задней стенки левого желудочка")]
        FBInfarktMiocard = 16,
        [Description("Экстрасистолия")]
        EKS = 17,
        [Description("Экссудативный перикардит")]
        EksudativePericard = 18
    }
}
