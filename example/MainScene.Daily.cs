// The host's part: the daily missions panel, its chest slots and message panel, the rows' prefabs, the top screen's
// button to the panel, and the quest screen's script on the main object (the engine would load them from assets).
using UnityEngine;

namespace Example
{
    public static partial class MainScene
    {
        static partial void BuildDaily(GameObject uiRoot2D, GameObject mainObject)
        {
            // The main object gets Quest2 here, and the top screen's daily button below sends
            // "OnButtonDailyTask" to the main object, so a handler by that name on one of its
            // scripts runs when the button is pressed.
            mainObject.AddComponent<SollavoQuest.Quest2>();
            UIButtonMessage open = SceneBuilder.Add<UIButtonMessage>(uiRoot2D, "Panel(Top)/Button_DailyMission");
            open.target = mainObject;
            open.functionName = "OnButtonDailyTask";

            // DailyTaskManage sits on the panel root, and the children below are made under it by
            // the relative paths that the panel's scripts look up.
            GameObject panel = SceneBuilder.Node(uiRoot2D, "Panel(DailyMission)");
            panel.AddComponent<DailyTaskManage>();
            SceneBuilder.Add<UILabel>(panel, "Label_AreaName");
            SceneBuilder.Add<UILabel>(panel, "Label_AreaName2");
            SceneBuilder.Add<UIPanel>(panel, "experience-1");
            // The counter starts at 1, so the loop makes "num1".."num3" and the chests
            // "BG/Diamond1".."BG/Diamond3". Each chest gets a UIButtonMessage with no target or
            // function set here, next to its Treasure script.
            for (int i = 1; i <= 3; i++)
            {
                SceneBuilder.Add<UISprite>(panel, "num" + i);
                GameObject chest = SceneBuilder.Node(panel, "BG/Diamond" + i);
                chest.AddComponent<UIButtonMessage>();
                chest.AddComponent<Treasure>();
                SceneBuilder.Add<UILabel>(chest, "messageTitle");
                SceneBuilder.Add<UISlicedSprite>(chest, "Background");
                SceneBuilder.Add<UISlicedSprite>(chest, "Background2");
                SceneBuilder.Node(chest, "Light-effect");
            }
            GameObject message = SceneBuilder.Node(panel, "message");
            SceneBuilder.Add<UIButtonMessage>(message, "Background");
            SceneBuilder.Add<UILabel>(message, "Label");
            SceneBuilder.Add<UILabel>(message, "Label2");
            // The message panel gets five reward slots, "goods1" to "goods5". Each has a card face
            // with its label, an icon, a fragment marker and a second label.
            for (int i = 1; i <= 5; i++)
            {
                GameObject goods = SceneBuilder.Node(message, "goods" + i);
                SceneBuilder.Add<UISprite>(goods, "CardFace");
                SceneBuilder.Add<UILabel>(goods, "CardFace/Label");
                SceneBuilder.Add<UISprite>(goods, "iconZn");
                SceneBuilder.Node(goods, "FragmentImage");
                SceneBuilder.Add<UILabel>(goods, "Label3");
            }
            // The message panel is hidden only after all its children exist, so it starts closed.
            message.SetActive(false);

            // Prefabs are registered by path with a delegate that builds them. Each delegate makes
            // a parentless root and returns it.
            SceneBuilder.Prefab("Prefab/Menu/ScrollList", delegate()
            {
                GameObject list = SceneBuilder.Node(null, "ScrollList");
                SceneBuilder.Add<UIGrid>(list, "ScrollList/UIGrid");
                return list;
            });
            SceneBuilder.Prefab("Prefab/Menu/Mission", delegate()
            {
                GameObject row = SceneBuilder.Node(null, "Mission");
                row.AddComponent<DailyTask>();
                // The label under the "Diamond" child is made by path before the Diamond node
                // itself gets its button and background.
                foreach (string label in new[] { "task_name", "exp", "task_description", "task_description2", "task_name2", "Diamond/messageTitle" })
                {
                    SceneBuilder.Add<UILabel>(row, label);
                }
                SceneBuilder.Add<UISlicedSprite>(row, "call_pictures");
                // The "(bk)" sprite node is built hidden.
                SceneBuilder.Node(row, "SlicedSprite (bk)").SetActive(false);
                SceneBuilder.Add<UIButtonMessage>(row, "Diamond");
                SceneBuilder.Add<UISlicedSprite>(row, "Diamond/Background");
                return row;
            });
        }
    }
}
