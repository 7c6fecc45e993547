/*
 * Labels and types for battle demos. Each enum ends with MAX, whose value equals the number of
 * members before it: 13 labels and 3 types.
 */
namespace SollavoBattle
{
    public enum DEMO_LABEL
    {
        BASE_ATTACK_1,
        BASE_ATTACK_2,
        SP_ATTACK_1,
        SP_ATTACK_2,
        SP_ATTACK_3,
        SP_ATTACK_4,
        SP_ATTACK_5,
        SP_ATTACK_6,
        SKILL_1,
        SKILL_2,
        SKILL_3,
        STUN,
        KO,
        MAX
    }

    public enum DEMO_TYPE
    {
        ATK,
        DMG,
        EFF,
        MAX,
    }
}
