/*
 * Phases of a character event, numbered 0 (NONE) to 15 (ENDED), with a signal enum that adds SKIP
 * (2) to HALT and FORWARD, unlike the mini-event signal.
 */
namespace SollavoCharacterEvent
{
    public enum CharacterEventPhase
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

    public enum CharacterEventPhaseSignal
    {
        HALT,
        FORWARD,
        SKIP
    }
}
