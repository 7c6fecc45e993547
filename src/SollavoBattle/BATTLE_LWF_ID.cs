/*
 * Has a single member, MAX, whose value is 0.
 */
namespace SollavoBattle
{
    public enum BATTLE_LWF_ID
    {
        MAX,
    }
}
