// The host's part: the gacha screen's objects under Panel(Gacha) and its dialogs under the 2D root, by the names the
// scripts look up (the engine would load them from the scene).
using SceneGacha;
using Sollavo.Game.Gacha;
using UnityEngine;

namespace Example
{
    public static partial class MainScene
    {
        static partial void BuildGacha(GameObject uiRoot2D, GameObject mainObject)
        {
            // ShopMenu goes on the main object, while the gacha scripts further down go on nodes
            // inside the hidden screen.
            mainObject.AddComponent<ShopMenu>();
            GameObject screen = SceneBuilder.Node(uiRoot2D, "Panel(Gacha)");
            // Built hidden: the scripts wake when the screen is opened.
            screen.SetActive(false);
            GameObject gachaMain = SceneBuilder.Node(screen, "GachaMain");

            GameObject menu = SceneBuilder.Node(gachaMain, "PanelGachaMenu");
            menu.AddComponent<UIScrollBar>();
            menu.AddComponent<UIGrid>();
            // The nested loops make 4 × 3 = 12 labels, such as "item01_premium/LabelRound" and
            // "item03_challenge/LabelNum".
            foreach (string item in new[] { "item01_premium", "item01_normal", "item05_marathon", "item03_challenge" })
            {
                foreach (string label in new[] { "LabelRound", "LabelMessage", "LabelNum" })
                {
                    SceneBuilder.Add<UILabel>(menu, item + "/" + label);
                }
            }
            // Only the challenge entries get a time label, and "item04_challengeResult" gets
            // nothing else here.
            SceneBuilder.Add<UILabel>(menu, "item03_challenge/LabelTime");
            SceneBuilder.Add<UILabel>(menu, "item04_challengeResult/LabelTime");
            SceneBuilder.Add<UISprite>(menu, "item01_premium/Background").spriteName = "gacha_btn_premium";
            SceneBuilder.Add<UISprite>(menu, "item01_normal/Background").spriteName = "gacha_btn_normal";
            SceneBuilder.Add<UISprite>(menu, "item05_marathon/coin_icon");
            // There are two "ChallengeNext" nodes: a hidden one inside the challenge entry and a
            // visible one directly under the menu.
            SceneBuilder.Node(menu, "item03_challenge/ChallengeNext").SetActive(false);
            SceneBuilder.Node(menu, "ChallengeNext");
            // GachaMenuPanel is added after every child it looks up already exists.
            menu.AddComponent<GachaMenuPanel>();

            GameObject tab = SceneBuilder.Node(gachaMain, "PanelTab");
            // Both arrows send "OnPressArrowLR" to the menu node, the one carrying GachaMenuPanel,
            // so a handler by that name on that node runs when an arrow is pressed.
            foreach (string arrow in new[] { "arrowL", "arrowR" })
            {
                UIButtonMessage press = SceneBuilder.Add<UIButtonMessage>(tab, arrow);
                press.target = menu;
                press.functionName = "OnPressArrowLR";
            }
            GameObject items = SceneBuilder.Node(tab, "Items");
            items.AddComponent<UIScrollBar>();
            items.AddComponent<UIGrid>();
            foreach (string button in new[] { "Button_normal", "Button_premium", "Button_now" })
            {
                SceneBuilder.Add<UILabel>(items, button + "/Label");
            }

            GameObject text = SceneBuilder.Node(gachaMain, "PaneText");
            SceneBuilder.Add<UILabel>(text, "contents/Label");
            SceneBuilder.Add<UILabel>(text, "ButtonContents/Label");
            SceneBuilder.Add<UIScrollBar>(text, "ScrollBarS");

            GameObject banner = SceneBuilder.Node(gachaMain, "PanelBanner");
            banner.AddComponent<Animation>();
            SceneBuilder.Add<ScrollPage>(banner, "offset");
            SceneBuilder.Add<UIGrid>(banner, "offset");
            SceneBuilder.Add<UITexture>(banner, "offset/base/SpriteCampaignBanner");
            // The banner's "base" node is hidden after its texture is added.
            SceneBuilder.Node(banner, "offset/base").SetActive(false);
            banner.AddComponent<GachaPoster>();

            foreach (string name in new[] { "offset_arrowUp", "offset_arrowDown" })
            {
                SceneBuilder.Node(gachaMain, name);
            }
            foreach (string label in new[] { "aLabel_menuTitle", "aLabel_menuTitle2", "LabelTextCardNum", "LabelFriendPointNum", "LabelGemPointNum" })
            {
                SceneBuilder.Add<UILabel>(gachaMain, label);
            }
            // GachaMain goes on last, once the menu, tab, text, banner and title labels are in
            // place.
            gachaMain.AddComponent<GachaMain>();

            GameObject challenge = SceneBuilder.Node(screen, "ResultChallenge");
            // This makes ten faces, Cards/Card1 to Cards/Card10. ChallengeGachaResultPanel puts
            // held card i on "Cards/Card" + (i + 1), so ten is the most it can show.
            for (int i = 1; i <= 10; i++)
            {
                SceneBuilder.Add<UISprite>(challenge, "Cards/Card" + i);
                SceneBuilder.Add<UILabel>(challenge, "Cards/Card" + i + "/Label");
            }
            SceneBuilder.Add<UILabel>(challenge, "LabelNum");
            SceneBuilder.Node(challenge, "Button_Buy");
            challenge.AddComponent<ChallengeGachaResultPanel>();
            // The challenge panel starts hidden, and its coInitialize makes it active.
            challenge.SetActive(false);

            // These point counters and the dialogs sit under the 2D root, outside Panel(Gacha), so
            // they are not hidden along with the screen.
            SceneBuilder.Add<UILabel>(uiRoot2D, "Panel(GemPoint)/LabelGemPointNum");
            SceneBuilder.Add<UILabel>(uiRoot2D, "Panel(GachaMarathon)/LabelGachaMarathonNum");
            SceneBuilder.Add<UISprite>(uiRoot2D, "Panel(GachaMarathon)/CoinIcon");
            SceneBuilder.Add<UILabel>(uiRoot2D, "Panel(GachaPt)/LabelGachaPtNum");
            // Each of the four dialogs gets a message label and yes and back button texts.
            foreach (string message in new[] { "Message_Gacha", "Message_PremiumGacha", "Message_WarningGachaPt", "Message_WarningGem" })
            {
                GameObject node = SceneBuilder.Node(uiRoot2D, "Panel(GachaDialogue)/" + message);
                SceneBuilder.Add<UILabel>(node, "message");
                SceneBuilder.Add<UILabel>(node, "Button_Yes/button_txt");
                SceneBuilder.Add<UILabel>(node, "Button_Back/button_txt");
            }
            // The four panels are hidden only after their children are made.
            foreach (string panel in new[] { "Panel(GemPoint)", "Panel(GachaMarathon)", "Panel(GachaPt)", "Panel(GachaDialogue)" })
            {
                SceneBuilder.Node(uiRoot2D, panel).SetActive(false);
            }
        }
    }
}
