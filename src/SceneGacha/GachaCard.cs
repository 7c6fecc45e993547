namespace SceneGacha
{
    /// <summary>
    /// A card that a draw gave or a challenge holds.
    /// </summary>
    public class GachaCard
    {
        public int cardId;
        public int level;
    }
}
