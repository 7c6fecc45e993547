using System.Collections.Generic;

namespace SceneGacha
{
    /// <summary>
    /// The result task: shows the drawn cards in the one-button dialog; its button goes back to the menu.
    /// </summary>
    public class TaskGachaResult : Task
    {
        public List<GachaCard> gachaCards;

        public override void Enter()
        {
            List<string> names = new List<string>();
            foreach (GachaCard card in gachaCards)
            {
                names.Add("Lv" + card.level + " " + MasterDB.GetCardById(card.cardId).name);
            }
            main.GeneralDialog1(MasterDB.GetMessageGachaByCode("RESULT_TITLE"), string.Join("\n", names), MasterDB.GetMessageButtonByCode("ACCEPT"), delegate()
            {
                switcher.SetActiveTask<TaskGachaMenu>();
            });
        }
    }
}
