/*
 * Has the same phase names and numbers as the character event phases, 0 for NONE to 15 for ENDED;
 * its signal enum has only HALT and FORWARD.
 */
namespace SollavoCharacterMiniEvent
{
    public enum CharacterMiniEventPhase
    {
        NONE,

        READY_START,
        READY_WAIT,
        READIED,
        START,

        SETUP,
        SETUP_TO_MAIN,

        MAIN_SETUP,
        MAIN_START,
        MAIN_RUN,
        MAIN_RUN_LOOPCHECK,
        MAIN_FINISH,
        MAIN_FINISHED,
        MAIN_TO_END,

        END,
        ENDED
    }

    public enum CharacterMiniEventPhaseSignal
    {
        HALT,
        FORWARD
    }
}
