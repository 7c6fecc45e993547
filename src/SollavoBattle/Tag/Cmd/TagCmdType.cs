/*
 * Tag command kinds. Four commands are followed directly by a matching _RESPONSE member whose
 * value is one higher.
 */
namespace SollavoBattle.Tag.Cmd
{
    public enum TagCmdType
    {
        NONE,

        START_UP,
        START_UP_RESPONSE,

        START_TURN,
        START_TURN_RESPONSE,

        SC_DONE,
        SC_DONE_RESPONSE,

        SELECT_CHARA,
        STAMP,

        END_TURN,
        END_TURN_RESPONSE,

        RETRY
    }
}
