/*
 * Message codes: 0 to 11 report mistakes or ineffective reanimation, 12 to 17 name reanimation
 * steps, 18 is Stage and 19 is None. Because None is last, the default value is
 * UnconsciousCheckMistake.
 */
namespace CommonLibrary.Protocol
{
    public enum EMessage // Ошибки, выводящиеся ночью этапа 
    {
        UnconsciousCheckMistake = 0,
        HelpCallMistake = 1,
        BreathWaysMistake = 2,
        HeadMistake = 3,
        AirVolumeMistake = 4,
        BreathWaysCheckMistake = 5,
        ActionsOrderMistake = 6,
        ElectrodesMistake = 7,
        CardiostimulatorMistake = 8,
        DifibrilatorModeMistake = 9,
        AutoDefibrilationMistake = 10,
        NoEffectiveReanimation = 11,
        UnconsciousCheck = 12,
        HelpCall = 13,
        BreathWays = 14,
        BreathWaysCheck = 15,
        HeartMassage = 16,
        Ventilation = 17,
        Stage = 18,
        None = 19
    }
}
