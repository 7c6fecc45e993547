/*
 * Tutorial steps, grouped by the B1, B2 and B3 prefixes after NONE. The values are implicit, so
 * B1_ATK is 1, B2_TYPE_1 is 15 and B3_TYPE_1 is 26, and inserting a step moves every later number.
 */
namespace SollavoBattle
{
    public enum TUTORIAL_STEP
    {
        NONE,

        B1_ATK,
        B1_COMBO_1,
        B1_COMBO_2,
        B1_COMBO_3,
        B1_COMBO_4,
        B1_COMBO_5,
        B1_DEF,
        B1_DMG,
        B1_AP,
        B1_SC_1,
        B1_SC_2,
        B1_SC_3,
        B1_SC_4,
        B1_WIN,

        B2_TYPE_1,
        B2_TYPE_2,
        B2_ATK_1,
        B2_DEF_1,
        B2_COMBO_1,
        B2_COMBO_2,
        B2_COMBO_3,
        B2_DEF_2,
        B2_SC_1,
        B2_SC_2,
        B2_WIN,

        B3_TYPE_1,
        B3_TYPE_2,
        B3_TYPE_3,
        B3_ATK_1,
        B3_ATK_2
    }
}
