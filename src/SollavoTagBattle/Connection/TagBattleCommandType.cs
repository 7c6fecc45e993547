/*
 * Command kinds for a tag battle connection, with NONE as 0.
 */
namespace SollavoTagBattle.Connection
{
    public enum TagBattleCommandType
    {
        NONE,

        UPDATE_USER_INFO,

        SHOW_BATTLE_BTN,
        BATTLE_START
    }
}
