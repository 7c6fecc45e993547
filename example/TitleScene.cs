// The host's part for the title: builds the title scene's objects by the names Title2 looks them up with, and the
// title's prefabs (the tutorial, the account restriction panel, the one-button dialog); the engine would load them
// from the scene and prefab files.
using SollavoTitle;
using SollavoTutorial.Playing;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the title scene as one tree under "TitleRoot", registers the prefabs that the title
    /// uses, and adds the main object's scripts last.
    /// </summary>
    public static class TitleScene
    {
        /// <summary>Builds "TitleRoot" as a scene load and returns it.</summary>
        public static GameObject Build()
        {
            // root is assigned inside the delegate, so Build returns null unless EngineLoop.Load
            // runs the delegate before it returns.
            GameObject root = null;
            EngineLoop.Load(delegate() { root = BuildRoot(); });
            return root;
        }

        private static GameObject BuildRoot()
        {
            // The shared dialog prefab and the tutorial and restriction prefabs are registered
            // before any scene node is made.
            MainScene.BuildDialogPanel1();
            // The tutorial prefab's root is kept so that its TutorialMain can be handed to
            // TutorialSetupper at the end.
            GameObject tutorial = SceneBuilder.Prefab("Prefab/Tutorial/TutorialMain", delegate()
            {
                GameObject t = SceneBuilder.Node(null, "TutorialMain");
                t.AddComponent<TutorialMain>();
                SceneBuilder.Add<UILabel>(t, "Message");
                return t;
            });
            SceneBuilder.Prefab("Prefab/Title/Panel(AccountRestrictions)", BuildAccountRestrictions);

            GameObject root = SceneBuilder.Node(null, "TitleRoot");
            GameObject mainObject = SceneBuilder.Node(root, "MainObject");
            GameObject ui = SceneBuilder.Node(root, "UI Root (2D)");
            // Both loading anchors start hidden.
            SceneBuilder.Node(ui, "LoadingCamera/Anchor_Nowloading").SetActive(false);
            SceneBuilder.Node(ui, "LoadingCamera/Anchor_NowCommu").SetActive(false);

            GameObject title = SceneBuilder.Node(ui, "Camera/Anchor_Title02");
            GameObject movie = SceneBuilder.Node(title, "Movie");
            SceneBuilder.Add<UILabel>(movie, "Logo").text = "(logo)";
            SceneBuilder.Add<UILabel>(movie, "Opening").text = "(opening movie)";
            SceneBuilder.Node(movie, "Opening").SetActive(false);
            GameObject mainTitle = SceneBuilder.Node(title, "PanelTitleEnd/MainTitle");
            // The touch-screen button sends "OnTouchScreen" to the main object and starts hidden,
            // like the migration, updates and banner nodes after it.
            Button(mainTitle, "TouchScreen", "OnTouchScreen", mainObject).SetActive(false);
            SceneBuilder.Node(mainTitle, "ButtonMigration").SetActive(false);
            SceneBuilder.Node(mainTitle, "ButtonUpdatesInfo").SetActive(false);
            SceneBuilder.Add<UITexture>(mainTitle, "Banner").gameObject.SetActive(false);
            // The whole title anchor is hidden after its children are built.
            title.SetActive(false);

            SceneBuilder.Node(ui, "Anchor");
            GameObject dialog1 = SceneBuilder.Node(ui, "DialogCamera/Panel(Menu99Dialog1)");
            Labels(dialog1, "atitle", "message", "Button_Back/label");
            dialog1.SetActive(false);
            GameObject dialog2 = SceneBuilder.Node(ui, "DialogCamera/Panel(Menu99Dialog2)");
            Labels(dialog2, "atitle", "message", "Button_Yes/label", "Button_Back/label");
            SceneBuilder.Node(dialog2, "Button_Yes/Background");
            SceneBuilder.Node(dialog2, "Button_Back/Background");
            dialog2.SetActive(false);
            GameObject serviceEnd = SceneBuilder.Node(ui, "DialogCamera/Panel(ServiceEnd)/offsetPanel_typeA");
            Labels(serviceEnd, "messageTitle3", "IDNum", "Window1textPanel/Label", "Button_more/Label");
            // Node reaches the "messageTitle3" node that Labels just made, so GetComponent finds
            // that label and sets its text.
            SceneBuilder.Node(serviceEnd, "messageTitle3").GetComponent<UILabel>().text = "ID";
            SceneBuilder.Node(serviceEnd, "Button_more/Background");
            SceneBuilder.Node(serviceEnd, "Button_more").SetActive(false);
            SceneBuilder.Node(serviceEnd, "ButtonPanel/Button_Back/Background");
            // The parent Panel(ServiceEnd) is hidden, which also hides offsetPanel_typeA inside
            // it.
            SceneBuilder.Node(ui, "DialogCamera/Panel(ServiceEnd)").SetActive(false);

            GameObject agreement = SceneBuilder.Node(ui, "Panel(Agreement)");
            SceneBuilder.Add<UITable>(agreement, "ScrollAgreement/UItable");
            SceneBuilder.Add<UILabel>(agreement, "ScrollAgreement/UItable/objBase/text");
            // The agreement's yes button sends "OnButtonAgreementYes" to the main object.
            Button(agreement, "Button_Yes", "OnButtonAgreementYes", mainObject);
            agreement.SetActive(false);

            // Title2 is added only after every node exists, and its MovieScene is the SceneTest
            // put on the Movie node.
            Title2 title2 = mainObject.AddComponent<Title2>();
            title2.MovieScene = movie.AddComponent<SceneTest>();
            mainObject.AddComponent<TutorialSetupper>().PrefabTutorial = tutorial.GetComponent<TutorialMain>();
            return root;
        }

        /// <summary>
        /// The child names Level1, Level2 and BAN match the names of UserData.AccountLevel. All
        /// three start hidden, while the user id label and the link button stay visible.
        /// </summary>
        private static GameObject BuildAccountRestrictions()
        {
            GameObject panel = SceneBuilder.Node(null, "Panel(AccountRestrictions)");
            SceneBuilder.Add<UILabel>(panel, "Level1/Label").text = "Your account has a warning. Lift it to play on.";
            SceneBuilder.Node(panel, "Level1/Button_Lift");
            SceneBuilder.Add<UILabel>(panel, "Level2/Label").text = "Your account is restricted.";
            SceneBuilder.Add<UILabel>(panel, "BAN/Label").text = "Your account is banned.";
            foreach (string level in new[] { "Level1", "Level2", "BAN" })
            {
                SceneBuilder.Node(panel, level).SetActive(false);
            }
            SceneBuilder.Add<UILabel>(panel, "UserId");
            SceneBuilder.Node(panel, "Button_Url");
            return panel;
        }

        /// <summary>
        /// Adds a UIButtonMessage at the path, wires it to send the function to the target, and
        /// returns the button's object so the caller can hide it.
        /// </summary>
        private static GameObject Button(GameObject parent, string path, string function, GameObject target)
        {
            UIButtonMessage button = SceneBuilder.Add<UIButtonMessage>(parent, path);
            button.functionName = function;
            button.target = target;
            return button.gameObject;
        }

        /// <summary>
        /// Adds one UILabel for each path under the parent.
        /// </summary>
        private static void Labels(GameObject parent, params string[] paths)
        {
            foreach (string path in paths)
            {
                SceneBuilder.Add<UILabel>(parent, path);
            }
        }
    }
}
