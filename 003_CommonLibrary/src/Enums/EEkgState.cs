namespace CommonLibrary.Enums
{
    /// <summary>
    /// States of the ECG sequence; numbers are explicit, so new states should take new numbers
    /// instead of reusing old ones. The defibrillator's rhythms follow TELA: a rhythm that is one
    /// of the states above is its second name.
    /// </summary>
    public enum EEkgState
    {
        Normal = 0,               // Нормальное состояние
        Basic = 1,                // Базовая смерть
        ABIImobI = 2,             // Локализованный инфаркт миокарда
        ABII = 3,                 // Инфаркт миокарда передней стенки левого желудочка II тип
        ABIII = 4,                // Инфаркт миокарда передней стенки левого желудочка III тип
        WPW = 5,                  // Синдром преждевременного возбуждения желудочков
        WPWAlive = 6,             // Синдром преждевременного возбуждения желудочков с исчезающей дельта волной
        TP = 7,                   // Трепетание предсердий
        GTah = 8,                 // Желудочковая тахикардии
        Fibrilation = 9,          // Фибрилляция
        Asystol = 10,             // Пациент не дышит, не реагирует на внешние раздражители, имеет нулевое давление крови
        /// <summary>
        /// Defibrilation sits among the rhythms as its own state, alongside the ERobotState value
        /// of the same name.
        /// </summary>
        Defibrilation = 11,       // Дефибриляция
        Death = 12,               // Смерть
        GPTah = 13,               // Суправентрикулярная или AB - реципрокная тахикардия
        STRaise = 14,             // Повышение сегмента ST, выпуклое вниз.Типично ДФМГЛЖ, подострый перикардит
        STDepression = 15,        // Депрессия сегмента ST.Типично для стабильной форм стенокардии
        TELA = 16,                // Тромбоэмболия легочной артерии
        FibrillationPredsercovayaForm = 17,
        ParoxysmalTachycardia = 18,
        ExtrasystoleOnTheGround = 19,
        MultifocalExtrasystole = 20,
        Badigeminia = 21,
        Trigymia = 22,
        SinusTachycardia = 23,
        SinusBradycardia = 24,
        ParoxysmalAtrialTachycardia = 25,
        ParoxysmalNodalTachycardia = 26,
        ParoxysmalTachycardia2 = 27,
        SinusRhythmNormal = Normal,
        Flutter = TP,
        ParoxysmalVentricularTachycardia = GTah,
        Fibrillation = Fibrilation,
        AsystoleOfTheVentricles = Asystol,
        ParoxysmalSupraventricularTachycardia = GPTah
    }
}
