/// <summary>
/// One card as the game shows and fights with it: the master card's values at its level and rank.
/// </summary>
public class CardInfo
{
    public int user_card_id;
    public int card_id;
    public string name;
    public int level;
    public int rank;
    public int atk;
    public int def;
    public int hp;
}
