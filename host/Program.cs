/*
 * Runs the game's scripts without Unity: Start empties the engine, points EngineLoop.BuildScene at
 * Build and loads scene 0, then Main feeds each line of standard input to Execute. Build makes the
 * menu scene or the game scene entirely in code. Obj, Txt, Img and Btn create named objects, and
 * Set fills the scripts' serialized fields by reflection, so each field name passed to Set must
 * match a field of that script. Commands that act on the game are followed by one frame of
 * FrameTime seconds, so their effects show before the next command is read; wait runs many frames,
 * and look prints a text snapshot without running any.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using GoogleMobileAds.Api;
using RensaTo.Scripts;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part and no more: builds scene 0 (menu) and scene 1 (game) in code with blank
/// placeholder art, runs the frames, and takes the player's commands from standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Length in seconds of every simulated frame; Wait counts frames of this length, so one second
    /// is 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>
    /// One text per TutorialScreen object, in this order: BuildGame makes screen i from entry i,
    /// all of them inactive, so the length of this array sets how many screens exist.
    /// </summary>
    private static readonly string[] tutorialTexts = new string[]{
        "A customer! Press + (Plus0) twice to put two Atenetine on the counter.",
        "That is the whole order. Press Sell.",
        "Flutulosin is for adults only. Open the Documents.",
        "Ask for the ID with CheckID.",
        "The ID is in order. Go Back to the registry.",
        "Put the Flutulosin on the counter and Sell.",
        "Some of this order is restricted. Open the Documents.",
        "Check the ID.",
        "Inspect Medication2 with IDBirthDate: is this person old enough?",
        "Escitalokast is gone from the order. Press Next for the prescription.",
        "Press CheckPrescription.",
        "No prescription! Inspect Medication1 with PrescriptionMissing."
    };

    /// <summary>
    /// Reads commands until input runs out or Application.quitRequested is set; the flag is tested
    /// before each read, so a quit ends the loop without waiting for another line.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>Starts the game afresh at scene 0, as a new run of the program would.</summary>
    public static void Start()
    {
        // Destroys DontDestroyOnLoad roots too, so a second Start does not keep the previous run's
        // managers next to the new ones.
        EngineLoop.UnloadAll();
        // Cleared so that a quit from an earlier run does not end Main's loop at once.
        Application.quitRequested = false;
        // Must be set before the load below, since loading a scene calls BuildScene with its
        // index.
        EngineLoop.BuildScene = Build;
        SceneManager.LoadScene(0);
        // Two frames: Frame starts only scripts that are already awoken, and a scene loaded at the
        // end of a frame is awoken there, so its Start calls come in the following frame.
        EngineLoop.Frame(FrameTime);
        EngineLoop.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // Subtracting half a frame absorbs float rounding: Wait(0.1) runs exactly 5 frames (0,
        // 0.02 … 0.08) rather than 6, and any value up to 0.01 runs none.
        for (float passed = 0; passed < seconds - FrameTime / 2; passed += FrameTime)
        {
            EngineLoop.Frame(FrameTime);
        }
    }

    public static void Execute(string line)
    {
        // The first word picks the command; a blank line does nothing and runs no frame.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // rest is everything after the command word with its inner spaces kept, so a menu label of
        // several words reaches Menu whole.
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : string.Empty;
        switch (words[0])
        {
            case "click":
                // Only interactable buttons on active objects are found, and with several of the
                // same name the first in hierarchy order wins; in the game scene, for example, the
                // GameLost panel's Menu button is ignored while that panel is inactive.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest && b.interactable);
                if (button == null) Console.WriteLine("Nothing to click named " + rest);
                else button.onClick.Invoke();
                break;
            case "wait":
                Wait(Number(words[1]));
                // Returns without the extra frame below, since Wait has already run its frames.
                return;
            case "touch":
            case "drag":
                Input.SetTouch(words[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved, new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "release":
                // Ends the touch at the position Input.mousePosition holds now.
                Input.SetTouch(TouchPhase.Ended, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                break;
            case "look":
                Console.Write(Look());
                // look runs no frame, so it never changes the game's state.
                return;
            case "menu":
                // The object name is one word and the label is everything after it, so labels may
                // contain spaces but object names may not.
                Menu(words[1], rest.Substring(words[1].Length).Trim());
                break;
            case "quit":
                Application.quitRequested = true;
                // Returns before the frame; Main's loop then stops.
                return;
            default:
                Console.WriteLine("Commands: click NAME, wait SECONDS, touch X Y, drag X Y, release, look, menu OBJECT LABEL, quit");
                return;
        }
        // Each click, touch, drag, release and menu command is followed by exactly one frame.
        EngineLoop.Frame(FrameTime);
    }

    /// <summary>Every active Text and TextMesh with its object's name, shown markers, animations played, sprites, the ships' glow, and the camera.</summary>
    public static string Look()
    {
        StringBuilder view = new StringBuilder();
        foreach (Component component in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            // An object whose x scale is zero is treated as hidden and skipped entirely.
            if (component.transform.localScale.x == 0) continue;
            Text text = component as Text;
            TextMesh mesh = component as TextMesh;
            Image image = component as Image;
            Animator animator = component as Animator;
            MeshRenderer renderer = component as MeshRenderer;
            if (text != null && text.enabled) view.AppendLine(text.name + ": " + text.text);
            if (mesh != null) view.AppendLine(mesh.name + ": " + mesh.text);
            // An enabled Image named Marker… is listed by name alone; if it also has a sprite, the
            // next line lists it a second time with that sprite.
            if (image != null && image.enabled && image.name.StartsWith("Marker")) view.AppendLine(image.name);
            // The colour is appended only when it is not plain white, so a tinted image shows its
            // RGB after the sprite name.
            if (image != null && image.enabled && image.sprite != null) view.AppendLine(image.name + ": " + image.sprite.name + (image.color.Equals(Color.white) ? string.Empty : " " + Rgb(image.color)));
            // Only the last trigger the Animator received is shown, not the whole list.
            if (animator != null && animator.enabled && animator.triggers.Count > 0) view.AppendLine(animator.name + " animation: " + animator.triggers.Last());
            // Every MeshRenderer reports its material's _EmissionColor; the ships' Hull and Lights
            // renderers are the only ones BuildGame creates.
            if (renderer != null) view.AppendLine(renderer.name + " glow: " + Rgb(renderer.material.GetColor("_EmissionColor")));
        }
        if (Camera.main != null) view.AppendLine("Camera rotation: " + Camera.main.transform.rotation.eulerAngles);
        return view.ToString();
    }

    private static string Rgb(Color color)
    {
        // Goes through a Vector3 so that alpha is left out.
        return new Vector3(color.r, color.g, color.b).ToString();
    }

    private static void Menu(string objectName, string label)
    {
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.name == objectName))
        {
            // GetMethods without binding flags lists public methods only, so a non-public
            // ContextMenu method is never found; the label must equal the attribute's menuItem
            // exactly, and the method is invoked with no arguments.
            MethodInfo item = script.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttributes(typeof(ContextMenu), false).Cast<ContextMenu>().Any(c => c.menuItem == label));
            if (item == null) continue;
            item.Invoke(script, null);
            // Stops after the first script that has the item, so only one script runs it even when
            // several objects share the name.
            return;
        }
        Console.WriteLine("No menu item " + label + " on " + objectName);
    }

    private static float Number(string word)
    {
        // Invariant culture, so "0.5" parses the same under every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Build(int scene)
    {
        // Any index other than 0 builds the game scene.
        if (scene == 0) BuildMenu();
        else BuildGame();
    }

    private static void BuildMenu()
    {
        MainCamera();
        Transform canvas = Obj("Canvas", null).transform;
        MenuController menu = Obj("MenuController", canvas).AddComponent<MenuController>();
        Btn("Start", canvas, menu, "performAction", "Start", "Start");
        Btn("HowTo", canvas, menu, "performAction", "HowTo", "How to play");
        menu.postfxButton = Btn("PostFX", canvas, menu, "performAction", "PostFX", "PostFX: off");
        menu.volumeButton = Btn("Volume", canvas, menu, "performAction", "Volume", "Volume: 100");
        Btn("Leaderboard", canvas, menu, "performAction", "Leaderboard", "Leaderboard");
        Btn("NoAds", canvas, menu, "performAction", "NoAds", "No ads");
        Btn("Exit", canvas, menu, "performAction", "Exit", "Exit");
        menu.howtoplay = Obj("HowToPlay", canvas);
        menu.howtoplay.AddComponent<Animator>();
        Txt("HowToPlayText", menu.howtoplay.transform, "Check each customer's ID and prescription before you sell. Pay the rent each day.");
        Btn("HowToBack", menu.howtoplay.transform, menu, "performAction", "HowToBack", "Back");
        menu.LoadLevelScreen = Obj("LoadingScreen", canvas);
        menu.LoadLevelScreen.AddComponent<Animator>();

        Obj("AudioManager", null).AddComponent<AudioManager>();
        Obj("Leaderboard", null).AddComponent<Leaderboard>();
        GameObject feed = Obj("CustomFeedController", null);
        feed.AddComponent<CustomFeedController>();
        AdController ads = Obj("AdController", feed.transform).AddComponent<AdController>();
        ads.DroidAdmobId = "banner-unit";
        ads.BriraLioIdAndroid = 1;
        ads.AdPosition = AdPosition.Bottom;
        // The ad button gets no listener (target is null) and an empty label Text.
        ads.Advertisment = Btn("Advertisment", ads.transform, null, null, null, string.Empty).gameObject;
        ads.Advertisment.AddComponent<RectTransform>();
        Obj("AppsFlyerApi", null).AddComponent<AppsFlyerApi>();
    }

    private static void BuildGame()
    {
        // The camera begins tilted 10 degrees about x; look prints this rotation.
        CameraController tilt = MainCamera().AddComponent<CameraController>();
        tilt.transform.rotation = Quaternion.Euler(10, 0, 0);
        GameObject canvasObject = Obj("Canvas", null);
        // Tagged so scripts can find the canvas with FindGameObjectWithTag.
        canvasObject.tag = "MainCanvas";
        Transform canvas = canvasObject.transform;
        Img("Background", canvas);
        Txt("Street", canvas, "Pharmacy counter, 2077");
        MenuController menu = Obj("MenuController", canvas).AddComponent<MenuController>();
        Btn("Menu", canvas, menu, "performAction", "Menu", "Menu");

        GameManager game = Obj("GameManager", null).AddComponent<GameManager>();
        // Balance and Clock are TextMeshes under GameManager, so look lists them under those
        // names.
        Set(game, "moneyText", Obj("Balance", game.transform).AddComponent<TextMesh>());
        Set(game, "timeText", Obj("Clock", game.transform).AddComponent<TextMesh>());
        GameObject daySwitch = Obj("DaySwitchingScreen", canvas);
        daySwitch.AddComponent<Animator>();
        Set(game, "DaySwitchingScreen", daySwitch);
        Set(game, "DaySwitchingText1", Txt("DayText", daySwitch.transform, "DAY 1"));
        Set(game, "DaySwitchingText2", Txt("RentText", daySwitch.transform, string.Empty));
        // Created inactive, so the game-over panel and its Menu button stay hidden and unclickable
        // until a script activates the panel.
        GameObject lost = Obj("GameLost", canvas, false);
        Txt("GameOverText", lost.transform, "GAME OVER");
        Btn("Menu", lost.transform, menu, "performAction", "Menu", "Menu");
        Set(game, "GameLost", lost);

        GameObject[] ships = new GameObject[2];
        for (int s = 0; s < ships.Length; s++)
        {
            ships[s] = Obj("Ship" + s, null);
            // Wires the NewCustomer event to each ship's Enter animation at 2 seconds.
            ships[s].AddComponent<Animator>().AddEvent("Enter", 2f, "NewCustomer");
            MeshRenderer[] renderers = { Obj("Hull", ships[s].transform).AddComponent<MeshRenderer>(), Obj("Lights", ships[s].transform).AddComponent<MeshRenderer>() };
            // Each renderer gets its own Material, so a glow colour set on one ship's material
            // leaves the other ship's untouched.
            foreach (MeshRenderer renderer in renderers) renderer.material = new Material { name = "ShipGlow" };
            Set(ships[s].AddComponent<ShipRandomizer>(), "meshRenderers", renderers);
        }

        GameObject deskObject = Obj("DocumentsDesk", canvas);
        deskObject.AddComponent<Animator>();
        DocumentsViewHost desk = deskObject.AddComponent<DocumentsViewHost>();
        desk.IDHost = Obj("ID", deskObject.transform);
        desk.IDName = Txt("IDName", desk.IDHost.transform, string.Empty);
        desk.IDBirthDate = Txt("IDBirthDate", desk.IDHost.transform, string.Empty);
        desk.IDExpirationDate = Txt("IDExpirationDate", desk.IDHost.transform, string.Empty);
        desk.PrescriptionHost = Obj("Prescription", deskObject.transform);
        desk.PrescriptionMedication = Txt("PrescriptionMedication", desk.PrescriptionHost.transform, string.Empty);
        desk.PrescriptionName = Txt("PrescriptionName", desk.PrescriptionHost.transform, string.Empty);
        desk.PrescriptionExpirationDate = Txt("PrescriptionExpirationDate", desk.PrescriptionHost.transform, string.Empty);
        desk.PrescriptionDateOfIssue = Txt("PrescriptionDateOfIssue", desk.PrescriptionHost.transform, string.Empty);
        // The marker names begin with "Marker" so that look lists them while they are enabled.
        desk.IDMissing = Img("Marker ID missing", deskObject.transform).gameObject;
        desk.PrescriptionMissing = Img("Marker prescription missing", deskObject.transform).gameObject;
        desk.IDButton = Btn("CheckID", deskObject.transform, desk, "CheckID", null, "Check ID").gameObject;
        desk.PrescriptionButton = Btn("CheckPrescription", deskObject.transform, desk, "CheckPrescription", null, "Check prescription").gameObject;
        Btn("Back", deskObject.transform, desk, "HideView", null, "Back");
        Btn("Next", deskObject.transform, desk, "NextView", null, "Next");
        Btn("Previous", deskObject.transform, desk, "PreviousView", null, "Previous");
        Set(TutorialPanel("DeskTutorial", deskObject.transform, "The documents: check them, then inspect two fields that should agree."), "_currentScreen", 1);

        InspectionOverlay overlay = Obj("InspectionOverlay", deskObject.transform).AddComponent<InspectionOverlay>();
        Set(overlay, "inspectionModeButton", Btn("Inspect", deskObject.transform, overlay, "ToggleInspectionMode", null, "Inspect").gameObject);
        Set(overlay, "inspectionModeOverlay", Img("InspectionTint", overlay.transform).gameObject);
        Set(overlay, "buttonActive", Color.cyan);
        Set(overlay, "buttonInactive", Color.white);
        Set(overlay, "checkIDButton", desk.IDButton);
        Set(overlay, "checkPrescriptionButton", desk.PrescriptionButton);
        foreach (string key in new[] { "CurrentDate", "Medication1", "Medication2", "IDName", "IDBirthDate", "IDExpirationDate", "PrescriptionMedication",
                     "PrescriptionName", "PrescriptionExpirationDate", "PrescriptionDateOfIssue", "IDMissing", "PrescriptionMissing" })
        {
            // The field object carries both the ButtonsSlave and its button (Btn's on argument),
            // so no separate button object is made; the key is the name, so "click IDBirthDate"
            // clicks this button and not the desk's Text of the same name, which has no Button.
            GameObject field = Obj(key, overlay.transform);
            Btn(key, overlay.transform, field.AddComponent<ButtonsSlave>(), "RegisterClick", null, key, field);
        }
        GameObject popup = Obj("Popup", null);
        // Removed from the scene roots, so the popup itself is never found, started or shown; only
        // copies made from it with Instantiate appear.
        EngineLoop.MakePrefab(popup);
        // Copies of the popup get the Disappear animation with its DestroyPopup event at 0.5
        // seconds.
        popup.AddComponent<Animator>().AddEvent("Disappear", 0.5f, "DestroyPopup");
        ContextualPopup contextual = popup.AddComponent<ContextualPopup>();
        Set(contextual, "header", Txt("PopupHeader", popup.transform, string.Empty));
        Set(contextual, "text", Txt("PopupText", popup.transform, string.Empty));
        Btn("OK", popup.transform, contextual, "Dismiss", null, "OK");
        Set(overlay, "contextualPopup", popup);
        desk.inspectionOverlay = overlay;

        GameObject dialogueObject = Obj("DialogueManager", canvas);
        dialogueObject.AddComponent<Animator>();
        DialogueManager dialogue = dialogueObject.AddComponent<DialogueManager>();
        Set(dialogue, "dialogueBox", Txt("DialogueBox", dialogueObject.transform, string.Empty));
        Set(dialogue, "currentDateText", Txt("Date", canvas, string.Empty));
        // The avatar's ID photo parts are placed under the ID card, so they show only while the ID
        // is visible.
        Set(dialogue, "customerAvatar", Avatar(canvas, desk.IDHost.transform));
        dialogue.allShips = ships;
        // The registry starts inactive, so its Sell, Refuse, Documents and Plus/Minus buttons
        // cannot be clicked until a script shows it.
        dialogue.registyView = Obj("Registry", canvas, false);
        Transform registry = dialogue.registyView.transform;
        Set(dialogue, "orderText", Txt("OrderText", registry, string.Empty));
        Set(dialogue, "orderTextSplit1", Txt("OrderLine1", registry, string.Empty));
        Set(dialogue, "orderTextSplit2", Txt("OrderLine2", registry, string.Empty));
        GameObject content = Obj("ScrollViewContent", registry);
        // Seven entries, each naming its parts with its index (Plus0, Quantity0, Name0 …); the
        // tutorial's "Plus0" refers to entry 0.
        for (int i = 0; i < 7; i++)
        {
            Transform entry = Img("Entry" + i, content.transform).transform;
            GameObject selectorObject = Img("Selector" + i, entry).gameObject;
            NumberSelectorScript selector = selectorObject.AddComponent<NumberSelectorScript>();
            Txt("Quantity" + i, selectorObject.transform, "0");
            Btn("Plus" + i, selectorObject.transform, selector, "IncreaseNumber", null, null);
            Btn("Minus" + i, selectorObject.transform, selector, "DecreaseNumber", null, null);
            Txt("Name" + i, entry, string.Empty);
            Txt("Description" + i, entry, string.Empty);
            // Each entry has its own four markers, named alike across entries, so look prints a
            // name such as "Marker 18+" once for each entry where it is enabled.
            foreach (string marker in new[] { "18+", "P!", "21+", "not ordered" }) Img("Marker " + marker, entry);
        }
        Set(dialogue, "scrollViewContentHost", content);
        // Sell passes true and Refuse passes false as the argument of the same FinishDialogue
        // method.
        Btn("Sell", registry, dialogue, "FinishDialogue", true, "Sell");
        Btn("Refuse", registry, dialogue, "FinishDialogue", false, "Refuse");
        Btn("Documents", registry, desk, "ShowView", null, "Documents");
        TutorialPanel("RegistryTutorial", registry, "The registry: set how many of each drug to hand over, then Sell or Refuse.");

        GameObject hub = Obj("TutorialHub", canvas);
        hub.AddComponent<TutorialHub>();
        for (int i = 0; i < tutorialTexts.Length; i++)
        {
            // All screens start inactive; the hub's script decides which one to show.
            Txt("TutorialText" + i, Obj("TutorialScreen" + i, hub.transform, false).transform, tutorialTexts[i]);
        }
        HelpButton help = Obj("HelpButton", canvas).AddComponent<HelpButton>();
        Btn("Help", help.transform, help, "ToggleView", null, "Help");
        // The help text starts hidden; the Help button's ToggleView is wired to this object
        // through _toToggleView.
        GameObject helpView = Obj("HelpView", canvas, false);
        Txt("HelpText", helpView.transform, "Sell what the customer ordered. Age-restricted drugs need an ID, P! drugs a prescription. Inspect two fields to compare them.");
        Set(help, "_toToggleView", helpView);
    }

    private static GameObject MainCamera()
    {
        GameObject camera = Obj("Main Camera", null);
        // MainCamera is the tag Camera.main looks for, and look reads the rotation through
        // Camera.main.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessingBehaviour>();
        return camera;
    }

    /// <summary>
    /// Seven body-part Images go on the customer and two on the ID card; each of the six sprite
    /// sets gets three blank sprites named after the set and index (legs0, legs1, legs2), so look
    /// shows which variant was picked.
    /// </summary>
    private static GameObject Avatar(Transform canvas, Transform idCard)
    {
        GameObject customer = Obj("Customer", canvas);
        AvatarCustomizor avatar = customer.AddComponent<AvatarCustomizor>();
        foreach (string part in new[] { "leg1", "leg2", "facialExpression", "haircut", "frontHand", "backHand", "body" }) Set(avatar, part, Img(part, customer.transform));
        Set(avatar, "IDFacialExpression", Img("IDFacialExpression", idCard));
        Set(avatar, "IDHaircut", Img("IDHaircut", idCard));
        foreach (string set in new[] { "legs", "bodies", "handsBack", "handsFront", "facialExpressions", "haircuts" })
        {
            Set(avatar, set, Enumerable.Range(0, 3).Select(i => new Sprite { name = set + i }).ToArray());
        }
        return customer;
    }

    /// <summary>
    /// Returns the Tutorial so that the caller can set its fields, as the desk panel does.
    /// </summary>
    private static Tutorial TutorialPanel(string name, Transform parent, string text)
    {
        GameObject panel = Obj(name, parent);
        Tutorial tutorial = panel.AddComponent<Tutorial>();
        Txt(name + "Text", panel.transform, text);
        Btn("TutorialOK", panel.transform, tutorial, "Dismiss", null, "OK");
        return tutorial;
    }

    private static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        // While a scene is being built, SetActive only records the flag; the new roots are awoken
        // after Build returns, and an object made inactive here, with its children, is skipped
        // until a script activates it.
        go.SetActive(active);
        return go;
    }

    private static Text Txt(string name, Transform parent, string text)
    {
        Text component = Obj(name, parent).AddComponent<Text>();
        component.text = text;
        return component;
    }

    private static Image Img(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    /// <summary>A button wired to a target's method (with its argument), labelled by a child Text when a label is given.</summary>
    private static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, object argument, string label, GameObject on = null)
    {
        // When on is given, the button goes onto that existing object and name serves only to name
        // the label; parent is then unused.
        GameObject go = on ?? Obj(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (target != null) button.onClick.AddPersistentListener(target, method, argument);
        // A null label makes no Text at all (the Plus and Minus buttons), while an empty label
        // still makes an empty one.
        if (label != null) Txt(name + "Label", go.transform, label);
        return button;
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    private static void Set(object target, string field, object value)
    {
        // Finds public or non-public instance fields of the target's own type, but not private
        // fields declared in a base class; the field name must exist, or info is null and SetValue
        // fails.
        FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Enum fields take an integer converted with Enum.ToObject, so passing 1 stores the member
        // whose value is 1; any other value must already have the field's type.
        info.SetValue(target, info.FieldType.IsEnum ? Enum.ToObject(info.FieldType, value) : value);
    }
}
