namespace CommonLibrary.Enums
{
    /// <summary>
    /// Keys for patient readings; Ekg carries a sequence id rather than a measurement.
    /// </summary>
    public enum EMedicalParams
    {
        Ekg = 0,  // ID последовательности действий
        CO2 = 1,  // Содержания углекислоты 
        Temperature = 2, // Температура пациента
        Pulse = 3,       // Пульс
        UpPressure  = 4, // Верхнее давление пациента
        LowPressure = 5, // Нижнее давление пациента
    }
}
