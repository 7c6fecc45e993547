/*
 * Title screen states, numbered from None (0) to MoveMain (11) in declaration order.
 */
namespace SollavoTitle
{
    public enum TitleScene
    {
        None,
        PreLoad,
        PreLoadEnd,
        Movie,
        MovieEnd,
        Title,
        Migration,
        UserCreate,
        Login,
        LoadAssetBundle,
        Tutorial,
        MoveMain
    }
}
