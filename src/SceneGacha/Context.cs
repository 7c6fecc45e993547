namespace SceneGacha
{
    /// <summary>
    /// Gives the gacha screen's buttons and panels the screen's GachaMain (set in its Awake).
    /// </summary>
    public static class Context
    {
        public static GachaMain gachaMain;

        public static void Initialize(GachaMain gachaMain)
        {
            Context.gachaMain = gachaMain;
        }
    }
}
