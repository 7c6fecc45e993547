/// <summary>
/// A row's character, read from the master data by character id.
/// </summary>
public class CharacterInfo
{
    public int character_id;
    public int atk;
    public int def;
    public int hp;
    public int artsAdd;

    public CharacterInfo(int characterId)
    {
        character_id = characterId;
        MasterDB.Character master = MasterDB.GetCharacterById(characterId);
        if (master != null)
        {
            atk = master.atk;
            def = master.def;
            hp = master.hp;
            artsAdd = master.arts_add;
        }
    }
}
