// The host's part for the black market: the menu anchor, the side menu's messages, the market layout and its row as
// prefabs (the engine would load them from the scene and prefab files), and the one-button dialog's prefab.
using MeldeFen;
using UnityEngine;

namespace Example
{
    public static partial class MainScene
    {
        /// <summary>
        /// Each entry is a node name and a message name joined by ':'. For example,
        /// "Button4_Shop:OnButtonGacha" makes Panel(Menu00Menu)/Button4_Shop send OnButtonGacha to
        /// the main object.
        /// </summary>
        public static readonly string[] SideMenu =
        {
            "Button0_top:OnButtonTop", "Button1_street:OnButtonQuest", "Button2_Fighter:OnButtonBattleRoad",
            "Button3_Team:OnButtonDeck", "Button4_Shop:OnButtonGacha", "Button5_other:OnButtonDailyTask",
        };

        static partial void BuildMarket(GameObject uiRoot2D, GameObject mainObject)
        {
            SceneBuilder.Node(uiRoot2D, "Anchor(Menu)");
            main.SetButtonMessage(SceneBuilder.Node(uiRoot2D, "Panel(Top)/Button_Market"), "OnButtonMarket", mainObject);
            // Each side-menu node must already carry a UIButtonMessage, because GetComponent only
            // finds one and does not add it. Only the target and the function are set here.
            foreach (string entry in SideMenu)
            {
                string[] pair = entry.Split(':');
                UIButtonMessage button = SceneBuilder.Node(uiRoot2D, "Panel(Menu00Menu)/" + pair[0]).GetComponent<UIButtonMessage>();
                button.target = mainObject;
                button.functionName = pair[1];
            }
            // The market layout's builder is a named method, not an inline delegate like the
            // row's.
            SceneBuilder.Prefab("Prefab/Market/MarketRoot", BuildMarketRoot);
            SceneBuilder.Prefab("Prefab/Market/marketItem", delegate()
            {
                GameObject item = SceneBuilder.Node(null, "marketItem");
                item.AddComponent<UIPanel>();
                foreach (string label in new[] { "name", "num", "gemNum" })
                {
                    SceneBuilder.Add<UILabel>(item, label);
                }
                return item;
            });
            // The one-button dialog's prefab is registered here as well, and TitleScene calls the
            // same public method for the title.
            BuildDialogPanel1();
        }

        /// <summary>Registers the one-button dialog's prefab that DialogPanel1.ShowDialogBox makes.</summary>
        public static void BuildDialogPanel1()
        {
            SceneBuilder.Prefab("Prefab/Dialog/DialogPanel1", delegate()
            {
                GameObject dialog = SceneBuilder.Node(null, "DialogPanel1");
                dialog.AddComponent<DialogPanel1>();
                SceneBuilder.Add<UILabel>(dialog, "message");
                SceneBuilder.Add<UILabel>(dialog, "Button_Back/label");
                return dialog;
            });
        }

        /// <summary>
        /// Builds the market layout as a parentless root. Everything sits under "Anchor": the buy
        /// and result dialogs, the title bar, the market background, three tabs, the scroll grid
        /// and five coin counters.
        /// </summary>
        private static GameObject BuildMarketRoot()
        {
            GameObject root = SceneBuilder.Node(null, "MarketRoot");
            GameObject anchor = SceneBuilder.Node(root, "Anchor");
            foreach (string label in new[] { "BuyItemDialog/Message/message1", "BuyItemDialog/Message/name", "BuyItemDialog/Message/gemNum",
                "BuyItemDialog/Button_A/Label", "BuyItemDialog/Button_B/Label", "BuyResultDialog/Button_A/Label", "BuyResultDialog/Title/bottom",
                "Panel(Market)/ButtonRefresh/gemNum", "Panel(Title)/aLabel_menuTitle", "Panel(Title)/aLabel_menuTitle2" })
            {
                SceneBuilder.Add<UILabel>(anchor, label);
            }
            SceneBuilder.Node(anchor, "BuyItemDialog/Button_A/Background");
            SceneBuilder.Node(anchor, "BuyItemDialog/Button_B/Background");
            SceneBuilder.Node(anchor, "Panel(Title)/Button_Back/Background");
            // The market background is built hidden.
            SceneBuilder.Node(anchor, "Panel(Market)/Background").SetActive(false);
            // Each tab gets a background sprite, a label and an arrow node, under
            // Panel(Market)/TabItems.
            foreach (string tab in new[] { "Button_Best", "Button_Limit", "Button_Unions" })
            {
                GameObject button = SceneBuilder.Node(anchor, "Panel(Market)/TabItems/" + tab);
                SceneBuilder.Add<UISprite>(button, "Background");
                SceneBuilder.Add<UILabel>(button, "Label");
                SceneBuilder.Node(button, "Sprite (arrowTab)");
            }
            // The grid node carries both ScrollPage and UIGrid on the same object.
            GameObject grid = SceneBuilder.Node(anchor, "Panel(Market)/ScrollList/UIGrid");
            grid.AddComponent<ScrollPage>();
            grid.AddComponent<UIGrid>();
            // The five coin counters, coin1 to coin5, each get an icon sprite and a text label.
            for (int i = 1; i <= 5; i++)
            {
                SceneBuilder.Add<UISprite>(anchor, "Panel(Market)/coin" + i + "/Icon");
                SceneBuilder.Add<UILabel>(anchor, "Panel(Market)/coin" + i + "/txt");
            }
            return root;
        }
    }
}
