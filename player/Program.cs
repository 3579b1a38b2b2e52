// The start: plays the Unity player's part. It builds the scene the game expects (blank
// placeholder content where the scenes and prefabs are not written), runs the frame loop and turns
// standard input, one command a line, into the input a person would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using strange.examples.signals;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// The ContextView object of whichever scene is built at start. In the game scene,
        /// CanvasUI, ScriptsController, the live canvases, CheckLayer and GameCamera go under it,
        /// and SignalsRoot is added to it last.
        /// </summary>
        private static GameObject root;

        /// <summary>
        /// Builds one scene, then alternates commands and frames. One Host.Step runs before the
        /// first line is read, and one runs after every line, blank and # lines included, so each
        /// command's effects play out in a frame before the next command is read. End of input or
        /// "quit" ends the loop, and quit gets no final step.
        /// </summary>
        public static void Main(string[] args)
        {
            // Sets the invariant culture for new threads and for this one, so float.Parse in drag
            // and wait reads "1.5" the same on any machine locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // "--test-scene" anywhere among the arguments picks the test scene instead of the game
            // scene.
            if (Array.IndexOf(args, "--test-scene") >= 0)
            {
                BuildTestScene();
            }
            else
            {
                BuildGameScene();
            }
            Host.Step();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                {
                    break;
                }
                // Lines starting with # are comments in the command script; like blank lines they
                // run nothing but still advance a frame.
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    Run(line);
                }
                Host.Step();
            }
        }

        /// <summary>
        /// Creates a named object under parent, or at the top level when parent is null. It sets
        /// the tag only when one is given, then passes the object to Host.MarkPlaceholder. Every
        /// object built in this file goes through here except the chest's Bg and the floor pieces,
        /// which are made with new GameObject directly.
        /// </summary>
        private static GameObject Add(GameObject parent, string name, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            if (tag != null)
            {
                go.tag = tag;
            }
            Host.MarkPlaceholder(go);
            return go;
        }

        /// <summary>
        /// Builds the game scene in a fixed order. First the top-level managers, then the CanvasUI
        /// views with their hidden parts, key slots, label codes and shop tab. Next comes
        /// ScriptsController, with GameView's lists filled, then the live canvases, check points
        /// and camera. After that, the objects registered with Host under their MyPrefabs paths,
        /// and last SignalsRoot on root.
        /// </summary>
        private static void BuildGameScene()
        {
            root = Add(null, "ContextView", "ContextView");
            Add(null, "Main Camera", "MainCamera").AddComponent<Camera>();
            GameObject engine = Add(null, "Engine");
            Add(engine, "Logger").AddComponent<DebugLogView>();
            Add(null, "ToponAdManager").AddComponent<ToponAdManager>();
            Add(null, "SDKManager").AddComponent<SDKManager>();
            Add(null, "FPSManager").AddComponent<FPSManager>();

            GameObject canvasUi = Add(root, "CanvasUI", "CanvasUI");
            Add(canvasUi, "SystemUI").AddComponent<SystemUIView>();
            Add(canvasUi, "MenuUI").AddComponent<MenuView>();
            Add(canvasUi, "OverUI").AddComponent<OverUIView>();
            Add(canvasUi, "TopUI").AddComponent<TopUIView>();
            Add(canvasUi, "ShopUI").AddComponent<ShopUIView>();
            Add(canvasUi, "TurnUI").AddComponent<TurnUIView>();
            Add(canvasUi, "RedGiftAdUI").AddComponent<RedGiftAdUIView>();
            Add(canvasUi, "CashUI").AddComponent<CashUIView>();
            Add(canvasUi, "LevelUpUI").AddComponent<LevelUpUIView>();
            Add(canvasUi, "FullLevelMoneyUI").AddComponent<FullLevelMoneyUIView>();
            Add(canvasUi, "TipsUI").AddComponent<TipsUIView>();
            Add(canvasUi, "KeyBoxUI").AddComponent<KeyBoxUIView>();
            // What the scene keeps hidden until the game shows it: the screens; the menu's floating red
            // packet, until the server grants one; the cash screen's panels, until it opens them; and
            // the props and upper cash button, until the first touch.
            foreach (string hidden in new[] { "OverUI", "ShopUI", "TurnUI", "RedGiftAdUI", "CashUI", "LevelUpUI", "FullLevelMoneyUI", "KeyBoxUI",
                "MenuUI/ScreenAdaption_Menu_Center/HongBaoCon/HongbaoBtn", "CashUI/ScreenAdaption_Cash_Center/InfoCon",
                "CashUI/ScreenAdaption_Cash_Center/GetSuccCon", "CashUI/ScreenAdaption_Cash_Center_History/HistooryCon", "CashUI/HistoryBg",
                "MenuUI/ScreenAdaption_Menu_DownRight/BombBtn", "MenuUI/ScreenAdaption_Menu_DownLeft/RandomBallBtn", "MenuUI/ScreenAdaption_Menu_LeftUp/RedGiftIconBtn" })
            {
                // transform.Find follows each path step by step from CanvasUI and gives null at a
                // missing step, so a path that does not resolve stops the build with a
                // NullReferenceException. Panels inside screens are switched off on their own
                // because a child's inactive flag stays set when its parent is shown: CashUI's
                // panels stay hidden after CashUI itself is activated.
                canvasUi.transform.Find(hidden).gameObject.SetActive(false);
            }
            // The key box's three key slots, which the view reads by index.
            GameObject keyList = canvasUi.transform.Find("KeyBoxUI/ScreenAdaption_OverUI_Center/BtnCon/ChoiceCon/KeyListCon").gameObject;
            // Added in order, so slot i is child i: Key0, Key1 and Key2.
            for (int i = 0; i < 3; i++)
            {
                Add(keyList, "Key" + i);
            }
            // The message codes of the labels that the code only gives their arguments.
            Label(canvasUi, "TurnUI/ScreenAdaption_TurnUI_Center/TurnLightBg/TurnTimesBar/TimesText", "TurnUI_GiftBoxTimes");
            Label(canvasUi, "FullLevelMoneyUI/ScreenAdaption_FullLevelMoneyUI_Center/MoneyText", "FullLevelMoneyUI_Money");
            Label(canvasUi, "RedGiftAdUI/ScreenAdaption_RedGiftUI_Center/Center/GetCon/MoneyExplainText", "RedGiftAdUI_MoneyExplain");
            Label(canvasUi, "CashUI/ScreenAdaption_Cash_Center/CashNumCon/CurCashNumText", "CashUI_CurCashNum");
            Label(canvasUi, "CashUI/ScreenAdaption_Cash_Center/InfoCon/Name", "CashUI_InfoName");
            Label(canvasUi, "CashUI/ScreenAdaption_Cash_Center/GetSuccCon/CenterBg/zhifuNumText", "CashUI_SuccAccount");
            // The shop opens on its ball tab, drawn as the selected one.
            canvasUi.transform.Find("ShopUI/ScreenAdaption_ShopUI_Down/BallsSkinBtn/BtnBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("MyImg/UI/ShopUI/ShopUI_Bg2");

            // ScriptsController is tagged so the game can find it by tag; GameView and VictoryFall
            // share this one object.
            GameObject scripts = Add(root, "ScriptsController", Tags.ScriptsController);
            GameView gameView = scripts.AddComponent<GameView>();
            scripts.AddComponent<VictoryFall>();
            // The inspector lists of GameView: blank art, one per ball power, mesh image and buff.
            gameView.ballSkins = Blank(GameDefManager.INSTANCE.GetBallDefList().Count);
            gameView.ballColorMeshSkins = Blank(GameDefManager.INSTANCE.GetBallDefList().Count);
            gameView.buffBallSkins = Blank(2);
            // Empty lists rather than null, so a foreach over them finds nothing instead of
            // throwing.
            gameView.scaleAdaptationList = new List<GameObject>();
            gameView.scaleAdaptation_Height_List = new List<GameObject>();
            gameView.scaleAdaptation_X_List = new List<GameObject>();

            // The live canvas pair goes under root; BuildGameCanvases runs again under Prefabs
            // below for the registered copies.
            BuildGameCanvases(root, "CanvasBg", "CanvasGame");
            GameObject checkLayer = Add(root, "CheckLayer", Tags.CheckLayer);
            // Three check points, each with a trigger SphereCollider, so Collide sends
            // OnTriggerEnter rather than OnCollisionEnter whenever one of them is involved.
            for (int i = 0; i < 3; i++)
            {
                GameObject point = Add(checkLayer, "CheckPoint" + i);
                point.AddComponent<CheckPointScript>();
                point.AddComponent<SphereCollider>().isTrigger = true;
            }
            Add(root, "GameCamera", Tags.GameCamera);

            // In the ball object, only the child Ball_Gem_0 carries the Ball tag, Rigidbody,
            // SphereCollider and Ball component. Body therefore reaches a ball through the
            // Ball_Gem_0 under each GameSpart child.
            GameObject ball = Add(null, "Ball");
            GameObject gem = Add(ball, "Ball_Gem_0", "Ball");
            Host.RegisterPrefab("MyPrefabs/Ball/Ball", ball);
            gem.AddComponent<Rigidbody>();
            gem.AddComponent<SphereCollider>();
            gem.AddComponent<Ball>();
            // A key box chest: its Bg is plain (not a placeholder), so the chest adds its own Button.
            GameObject chest = Add(null, "KeyBoxItem");
            GameObject chestBg = new GameObject("Bg");
            chestBg.transform.SetParent(chest.transform);
            Add(chestBg, "Box");
            Add(chestBg, "ShowReward");
            Host.RegisterPrefab("MyPrefabs/KeyBoxUI/KeyBoxItem", chest);
            GameObject cashItem = Add(null, "CashItem");
            Host.RegisterPrefab("MyPrefabs/CashUI/CashItem", cashItem);
            Label(cashItem, "CashLevelText", "CashUI_CashLevel");
            GameObject historyItem = Add(null, "CashHistoryItem");
            Host.RegisterPrefab("MyPrefabs/CashUI/CashHistoryItem", historyItem);
            Label(historyItem, "BgUp/OrderNumText", "CashUI_OrderNum");
            Label(historyItem, "BgDown/DateText", "CashUI_OrderDate");
            Label(historyItem, "BgDown/MoneyNumText", "CashUI_OrderMoney");
            // Prefabs is a top-level object that stays in the scene. Its two canvases repeat the
            // names and tags of the live ones under root, so a command path starting at GameSpart,
            // or a lookup by the GameSpart tag, can reach either tree.
            GameObject prefabs = Add(null, "Prefabs");
            BuildGameCanvases(prefabs, "CanvasBgPrefabs", "CanvasGamePrefabs");
            Host.RegisterPrefab("MyPrefabs/CanvasBgPrefabs", prefabs.transform.Find("CanvasBgPrefabs").gameObject);
            Host.RegisterPrefab("MyPrefabs/CanvasGamePrefabs", prefabs.transform.Find("CanvasGamePrefabs").gameObject);

            // Woken last, as the scene's load wakes it after its children.
            root.AddComponent<SignalsRoot>();
        }

        // The background and game canvases, with the tagged objects the game looks up in them (a
        // victory fall untags the old floor pieces and looks up the new ones).
        private static void BuildGameCanvases(GameObject parent, string bgName, string gameName)
        {
            Add(parent, bgName, Tags.CanvasBg);
            GameObject game = Add(parent, gameName, Tags.CanvasGame);
            Add(game, "GameSpart", Tags.GameSpart);
            Add(game, "LockRing", "LockRing");
            Floor(game, Tags.UnderLeft, "WoodLeft");
            Floor(game, Tags.UnderRight, "WoodRight");
        }

        // A floor piece is plain, as in a scene, so it holds no Ball: only the collider that contacts
        // read, the animation a victory fall plays and the wood whose image a background skin sets.
        private static void Floor(GameObject game, string name, string wood)
        {
            GameObject floor = new GameObject(name);
            floor.transform.SetParent(game.transform);
            // The tag constant passed in serves as both name and tag, so a floor piece is found
            // either way.
            floor.tag = name;
            // The collider is not made a trigger, so Collide gives a ball and a floor piece
            // OnCollisionEnter, unlike the check points.
            floor.AddComponent<Collider>();
            floor.AddComponent<Animation>();
            Add(floor, wood);
        }

        // The message code that the scene sets on a label (I18nedText) under parent.
        private static void Label(GameObject parent, string path, string code)
        {
            // transform.Find gives null for a path that does not resolve, so a wrong path throws
            // here during the build.
            parent.transform.Find(path).GetComponent<I18nedText>().MessageCode = code;
        }

        /// <summary>
        /// Returns count blank 1x1 ARGB32 textures without mipmaps; a count of 0 gives an empty
        /// list.
        /// </summary>
        private static List<Texture2D> Blank(int count)
        {
            List<Texture2D> list = new List<Texture2D>();
            for (int i = 0; i < count; i++)
            {
                list.Add(new Texture2D(1, 1, TextureFormat.ARGB32, false));
            }
            return list;
        }

        /// <summary>
        /// A smaller scene with no CanvasUI. Its root carries the ContextView tag like the game's,
        /// and TestRootView is added to root after the views under it.
        /// </summary>
        private static void BuildTestScene()
        {
            root = Add(null, "TestRoot", "ContextView");
            Add(null, "Main Camera", "MainCamera").AddComponent<Camera>();
            Add(null, "ToponAdManager").AddComponent<ToponAdManager>();
            Add(root, "I18nFoo").AddComponent<I18nFooView>();
            Add(root, "GameDefManagerTest").AddComponent<GameDefManagerTest>();
            root.AddComponent<TestRootView>();
        }

        /// <summary>
        /// The first word picks the command. arg is the text after the first space, with inner
        /// spaces kept, and is used by click, press, type, wait and show. words splits into at most
        /// three parts, so for input the third part keeps its spaces: "input Field a b" sets "a b".
        /// Extra spaces after the command stay at the start of arg. A missing word for input, drag
        /// or collide throws IndexOutOfRangeException, which nothing here catches.
        /// </summary>
        private static void Run(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1) : "";
            switch (words[0])
            {
                case "click":
                    GameObject button = Shown(arg);
                    // A shown button whose Button component is disabled is reported and not
                    // clicked.
                    if (button != null && !button.GetComponent<Button>().enabled)
                    {
                        Console.WriteLine("player: " + arg + " is disabled");
                    }
                    else if (button != null)
                    {
                        button.GetComponent<Button>().onClick.Invoke();
                    }
                    break;
                case "input":
                    GameObject field = Shown(words[1]);
                    if (field != null)
                    {
                        // The text is set directly; a field given no text is cleared to "".
                        field.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                    }
                    break;
                case "press":
                    Host.PressGui(arg);
                    break;
                case "type":
                    Host.TypeGui(arg);
                    break;
                case "drag":
                    Drag(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "collide":
                    Collide(words[1], words[2]);
                    break;
                case "wait":
                    // wait takes seconds, parsed with the invariant culture set in Main.
                    Host.RunFor(float.Parse(arg));
                    break;
                case "show":
                    Show(arg);
                    break;
                default:
                    Console.WriteLine("player: unknown command " + line);
                    break;
            }
        }

        // x in world units: the camera maps a screen pixel to a hundredth of a unit from the centre.
        private static Vector3 ScreenAt(float x)
        {
            // On an 800x600 screen, x = 1.5 gives (550, 300, 0), and y is always the middle row.
            // Screen.width / 2 is integer division, so an odd width drops half a pixel.
            return new Vector3(x * 100 + Screen.width / 2, Screen.height / 2, 0);
        }

        /// <summary>
        /// Drags over two frames: the first call at x0, a step, the second at x1, a step, then the
        /// third call at x1 with its own flag pattern.
        /// </summary>
        private static void Drag(float x0, float x1)
        {
            Host.SetMouse(true, true, false, ScreenAt(x0));
            Host.Step();
            Host.SetMouse(false, true, false, ScreenAt(x1));
            Host.Step();
            // There is no step after this call; Main's Host.Step after the command runs the frame
            // with the release.
            Host.SetMouse(false, false, true, ScreenAt(x1));
        }

        // A ball's index under GameSpart (its Ball_Gem_0) or an object path.
        private static GameObject Body(string name)
        {
            int index;
            if (int.TryParse(name, out index))
            {
                Transform spart = GameObject.FindGameObjectWithTag(Tags.GameSpart).transform;
                return index < spart.childCount ? Child(spart.GetChild(index).gameObject, "Ball_Gem_0") : null;
            }
            return Find(name);
        }

        private static void Collide(string a, string b)
        {
            // Both sides are delivered in the same command, each receiving the other's collider. A
            // ball against CheckPoint0 gives OnTriggerEnter both ways; a ball against a floor
            // piece gives OnCollisionEnter, each side receiving a collision that Host builds
            // around the other collider.
            GameObject first = Body(a);
            GameObject second = Body(b);
            if (first == null || second == null)
            {
                Console.WriteLine("player: nothing at " + (first == null ? a : b));
                return;
            }
            Collider firstCollider = first.GetComponent<Collider>();
            Collider secondCollider = second.GetComponent<Collider>();
            if (firstCollider.isTrigger || secondCollider.isTrigger)
            {
                Host.Send(first, "OnTriggerEnter", secondCollider);
                Host.Send(second, "OnTriggerEnter", firstCollider);
            }
            else
            {
                Host.Send(first, "OnCollisionEnter", Host.NewCollision(secondCollider));
                Host.Send(second, "OnCollisionEnter", Host.NewCollision(firstCollider));
            }
        }

        private static void Show(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                Console.WriteLine("show " + path + ": none");
                return;
            }
            // Only a Text on go itself counts. GetComponentsInChildren(true) also returns inactive
            // objects and go's own components, and Array.Find keeps the one whose object is go, so
            // a label deeper down is not printed.
            Text text = Array.Find(go.GetComponentsInChildren<Text>(true), t => t.gameObject == go);
            Console.WriteLine("show " + path + ": " + (go.activeInHierarchy ? "shown" : "hidden") + (text != null ? " \"" + text.text + "\"" : ""));
        }

        private static GameObject Shown(string path)
        {
            GameObject go = Find(path);
            // activeInHierarchy is false when any parent is inactive, so a button under a hidden
            // screen is reported as not shown and cannot be clicked.
            if (go == null || !go.activeInHierarchy)
            {
                Console.WriteLine("player: " + path + " is not shown");
                return null;
            }
            return go;
        }

        // The first name is looked up anywhere in the scene, the rest as children; Name[i] is the
        // i-th child of that name. Nothing is created on the way.
        private static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            GameObject go = null;
            foreach (GameObject top in Host.Roots())
            {
                // The search is depth-first within each root, in the order Host.Roots yields them,
                // and ?? keeps the first match: later roots are visited by the loop but not
                // searched.
                go = go ?? Search(top, names[0]);
            }
            for (int i = 1; i < names.Length && go != null; i++)
            {
                go = Child(go, names[i]);
            }
            return go;
        }

        private static GameObject Search(GameObject go, string name)
        {
            if (go.name == name)
            {
                return go;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject found = Search(go.transform.GetChild(i).gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject Child(GameObject go, string name)
        {
            int want = 0;
            int bracket = name.IndexOf('[');
            if (bracket > 0)
            {
                // The text between '[' and the last character is read as the index, so the name
                // must end in ']'. A '[' at position 0 is not taken as an index.
                want = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
                name = name.Substring(0, bracket);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform child = go.transform.GetChild(i);
                // want counts down only on children whose name matches, because && skips the
                // decrement otherwise. "Item[1]" skips the first Item and returns the second; with
                // no bracket, want is 0 and the first match is returned.
                if (child.name == name && want-- == 0)
                {
                    return child.gameObject;
                }
            }
            return null;
        }
    }
}
