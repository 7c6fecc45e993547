using UnityEngine;

namespace SollavoQuest
{
    /// <summary>
    /// The quest screen's controller, on the main object. It keeps the selection the screen shows:
    /// the mode selection, or the street selection of the arcade or the special quests.
    /// </summary>
    public class Quest2 : MonoBehaviour
    {
        public QuestState questState;
        public bool isSpecial;

        public void OnShowArcadeSelect()
        {
            ShowSelect(false);
        }

        public void OnShowSpecialSelect()
        {
            ShowSelect(true);
        }

        private void ShowSelect(bool special)
        {
            main.mainObj.OnButtonQuest();
            isSpecial = special;
            questState = QuestState.SELECT_STREET;
        }
    }
}
