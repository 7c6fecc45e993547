/*
 * Three buffer kinds, numbered 0 to 2 in declaration order.
 */
namespace SollavoBattle
{
    public enum BUFFER_TYPE
    {
        BC_BUFFER,
        SC_BUFFER,
        SC_DEBUFFER
    }
}
