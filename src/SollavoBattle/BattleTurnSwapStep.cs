/*
 * Steps of a turn swap, numbered 0 (NONE) to 4 in order.
 */
namespace SollavoBattle
{
    public enum BattleTurnSwapStep
    {
        NONE,
        FIRST_WIPE_WAIT,
        WAIT_POPUP,
        SECOND_WIPE_WAIT,
        SECOND_WIPE_END_WAIT
    }
}
