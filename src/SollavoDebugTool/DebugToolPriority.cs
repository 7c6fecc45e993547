/*
 * Three priority levels whose values rise with rank: LOW 0, MID 1, HIGH 2.
 */
namespace SollavoDebugTool
{
    public enum DebugToolPriority
    {
        LOW,
        MID,
        HIGH
    }
}
