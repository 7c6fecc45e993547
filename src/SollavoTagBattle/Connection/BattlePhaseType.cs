/*
 * Connection phases for a tag battle, one enum for the host side and one for the client, each
 * starting at None and ending at Battle.
 */
namespace SollavoTagBattle.Connection
{
    public enum TagBattlePhaseTypeHost
    {
        None,
        WaitForClientInfo,
        WaitForClientBattleSetup,
        WaitPushBattleStartBtn,
        WaitForClientBattleStart,
        Battle
    }

    public enum TagBattlePhaseTypeClient
    {
        None,
        WaitForUpdateResponse,
        WaitForBattleStart,
        WaitConnectionComplete,
        Battle
    }
}
