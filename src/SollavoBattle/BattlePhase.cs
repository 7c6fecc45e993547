/*
 * Lists the battle phases from NONE (0) to ENDED. The values are implicit, so inserting a member
 * changes the number of every later phase.
 */
namespace SollavoBattle
{
    public enum BattlePhase
    {
        NONE,

        READY_START,
        READY_WAIT,
        READIED,
        START,

        SETUP,
        SETUP_TO_OPENING,
        OPENING_SETUP,
        OPENING,
        OPENING_TO_MAIN,

        MAIN_SETUP,
        MAIN_START,
        MAIN_WAVE,
        MAIN_ROUND,
        MAIN_ROUND_LOADWAIT,
        MAIN_TURN,
        MAIN_FINISH,
        MAIN_FINISH_RECOVER,
        MAIN_FINISH_WINLOSE,
        MAIN_TO_RESULT,

        RESULT_SETUP,
        RESULT,
        RESULT_TO_END,

        END,
        ENDED
    }

    /// <summary>
    /// HALT is 0, which is also the default, and FORWARD is 1.
    /// </summary>
    public enum BattlePhaseSignal
    {
        HALT,
        FORWARD
    }
}
