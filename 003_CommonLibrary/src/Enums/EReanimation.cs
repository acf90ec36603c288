namespace CommonLibrary.Enums
{
    /// <summary>
    /// None is -1, so a default-initialised value of this type is Basic (0), not None.
    /// </summary>
    public enum EReanimation
    {
        None = -1,              // Смерть 
        Basic = 0,              // Обычная ошибка
        Full = 1,               // Правильная реанимация 
        Manual = 2,             // Ручное управление
        /// <summary>
        /// Basic_2 and Basic_3 are death endings reached after specific actions, unlike plain
        /// Basic.
        /// </summary>
        Basic_2 = 3,            // Смерть после Grudchest
        Basic_3 = 4             // Смерть после Defibrilation
    }
}
