/*
 * Campaign starts at 1, so its default value 0 has no name; QuestState numbers its four states
 * from 0.
 */
namespace SollavoQuest
{
    public enum Campaign {
        EXP = 1,
        DROP,
        ZENNY,
        FP,
        SP,
        COIN
	}

    public enum QuestState{
        SELECT_MODE,
        SELECT_STREET,
        SELECT_AREA,
        PLAY
    }
}
