/*
 * Only TOUCH has an explicit value, 0, and each later member is one higher. So MAX is 9, the
 * number of command kinds declared before it, and inserting a kind moves MAX too.
 */
namespace SollavoTutorial.Playing
{
    /**
     * チュートリアル再生データを識別するenumを定義します
     */
    public enum TutorialCommandType
    {
        /** タッチ. */
        TOUCH = 0,
        CHARACTER_MINI_EVENT,
        /** 画像表示. */
        SPRITE,
        /** キャラクター表示. */
        CHARA_STAND,
        /** ダミータッチ. */
        DUMMY_TOUCH,
        DELETE_HOOK_TOUCH_SCREEN,
        /** デッキ編成. */
        DECK_SELECT,
        /** クエスト. */
        Quest,
        /** ホーム. */
        HOME,
        MAX
    }
}
