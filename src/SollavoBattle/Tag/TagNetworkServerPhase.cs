/*
 * Phases of the tag network server, numbered 0 (NONE) to 5 (END).
 */
namespace SollavoBattle.Tag
{
    public enum TagNetworkServerPhase
    {
        NONE,

        SET_UP,
        START_UP,
        GAME_START_TURN,
        GAME_TURN_MAIN,
        END
    }
}
