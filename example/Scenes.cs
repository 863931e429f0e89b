// The host's scenes, built in code in place of Unity's scene files: each holds the objects and
// fields its scripts read. Build index = registration order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registration order fixes the build indexes: Intro 0, Home 1, Rumble 2, Level 3, Roof 4. The
    /// prefab factories are registered here too, under names such as those Level and Roof pass to
    /// Resources.Load, so Register has to run before the first scene loads, as Main does.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Rumble", Rumble);
        Engine.RegisterScene("Level", Level);
        Engine.RegisterScene("Roof", Roof);
        Engine.RegisterPrefab("AdsSingleton", () => Go("AdsSingleton").AddComponent<AdsSingleton>().gameObject);
        Engine.RegisterPrefab("MenuUI", () =>
        {
            GameObject menu = Go("MenuUI");
            menu.AddComponent<SceneAndURLLoader>();
            Add<PauseMenu>("PauseMenu", menu);
            return menu;
        });
        Engine.RegisterPrefab("EditorPage", () => Go("EditorPage", null, typeof(RectTransform)));
        Engine.RegisterPrefab("EditorButton", () =>
        {
            GameObject button = Go("EditorButton", null, typeof(RectTransform));
            button.AddComponent<Button>();
            Go("Text", button, typeof(RectTransform)).AddComponent<Text>();
            return button;
        });
        // Registers nine car prefabs, three of each kind: Car_1_Jointed to Car_3_Jointed as stunt
        // cars, RoofCar1 to RoofCar3 as plain cars, and ParaCar1 to ParaCar3 with a parachute.
        for (int i = 1; i <= 3; i++)
        {
            // The names are locals of the loop body, so each factory keeps its own; a lambda that
            // built the name from i would see 4, the value i holds after the loop, in all nine.
            string name = "Car_" + i + "_Jointed";
            string roofCar = "RoofCar" + i;
            Engine.RegisterPrefab(name, () => StuntCar(name));
            Engine.RegisterPrefab(roofCar, () => Car(roofCar));
            string paraCar = "ParaCar" + i;
            Engine.RegisterPrefab(paraCar, () => ParaCar(paraCar));
        }
    }

    // ---- helpers ----

    public static GameObject Go(string name, GameObject parent = null, params Type[] types)
    {
        // The extra types are added as components at creation, RectTransform for UI objects.
        GameObject g = new GameObject(name, types);
        // A null or destroyed parent leaves the object at the root; SetParent with false keeps the
        // local position, rotation and scale, so a new child sits at its parent's origin.
        if (parent) g.transform.SetParent(parent.transform, false);
        return g;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    public static CanvasGroup Panel(string name, GameObject parent, bool shown)
    {
        CanvasGroup cg = Go(name, parent, typeof(RectTransform)).AddComponent<CanvasGroup>();
        // Look treats alpha 0 as hidden, so a panel made hidden here drops out of look, together
        // with everything under it, until its alpha rises.
        cg.alpha = shown ? 1 : 0;
        cg.interactable = cg.blocksRaycasts = shown;
        return cg;
    }

    public static Text Txt(string name, Component parent, string tag = null)
    {
        Text t = Go(name, parent.gameObject, typeof(RectTransform)).AddComponent<Text>();
        // The tag is set only when one is given, so untagged texts keep the default tag.
        if (tag != null) t.tag = tag;
        return t;
    }

    public static GameObject Btn(string name, Component parent)
    {
        return Go(name, parent.gameObject, typeof(RectTransform)).AddComponent<Button>().gameObject;
    }

    static Camera MainCamera()
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        return cam;
    }

    /// <summary>A car: controller, Rigidbody of a car's mass, collider and four wheels half a unit
    /// below its origin, so it stands on the ground at height 0.5.</summary>
    static GameObject Car(string name)
    {
        GameObject car = Go(name);
        // Every car, whether stunt, roof or parachute, is tagged Player.
        car.tag = "Player";
        RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>().mass = 1000;
        car.AddComponent<BoxCollider>();
        WheelCollider Wheel(string wheel, float x, float z)
        {
            WheelCollider w = Add<WheelCollider>(wheel, car);
            // Wheels sit 0.8 to each side and 1.3 ahead of or behind the origin, so the front pair
            // is at z 1.3 and the left pair at x -0.8.
            w.transform.localPosition = new Vector3(x, -0.5f, z);
            return w;
        }
        controller.FrontLeftWheelCollider = Wheel("FrontLeftWheel", -0.8f, 1.3f);
        controller.FrontRightWheelCollider = Wheel("FrontRightWheel", 0.8f, 1.3f);
        controller.RearLeftWheelCollider = Wheel("RearLeftWheel", -0.8f, -1.3f);
        controller.RearRightWheelCollider = Wheel("RearRightWheel", 0.8f, -1.3f);
        return car;
    }

    static GameObject StuntCar(string name)
    {
        // Stunt cars are the Car_i_Jointed prefabs; their extra scripts all sit on the root beside
        // the controller.
        GameObject car = Car(name);
        car.AddComponent<Player_AirTime>();
        car.AddComponent<DegreeTracker>();
        car.AddComponent<PlayerInteraction>();
        car.AddComponent<SetRCCSettings>();
        return car;
    }

    /// <summary>A car with a camera target and the parachute, whose second child is the glider,
    /// folded to scale 0.</summary>
    static GameObject ParaCar(string name)
    {
        GameObject car = Car(name);
        // The camera target sits one unit above the car's origin.
        Go("CamTarget", car).transform.localPosition = new Vector3(0, 1, 0);
        Parachutte para = Add<Parachutte>("Parachutte", car);
        para.gameObject.AddComponent<AudioSource>();
        para.ParaStrength = 10;
        // Harness must be created before Glider: child order follows creation order, and the
        // glider has to be the second child.
        Go("Harness", para.gameObject);
        Go("Glider", para.gameObject).transform.localScale = Vector3.zero;
        return car;
    }

    // ---- scenes ----

    static void Intro()
    {
        MainCamera();
        Add<Intro>("Intro");
    }

    static void Home()
    {
        Camera cam = MainCamera();
        cam.transform.position = new Vector3(0, 2, -8);
        GameObject canvas = Go("Canvas", null, typeof(RectTransform));

        // Home starts on HomePanel; the other five panels start hidden.
        CanvasGroup home = Panel("HomePanel", canvas, true);
        // Both cash texts, on the home and garage panels, share the PlayerCashUI tag.
        Txt("HomeCashTxt", home, "PlayerCashUI");
        CanvasGroup garage = Panel("GaragePanel", canvas, false);
        Txt("GarageCashTxt", garage, "PlayerCashUI");
        CanvasGroup levels = Panel("LevelsPanel", canvas, false);
        CanvasGroup gifts = Panel("GiftsPanel", canvas, false);
        CanvasGroup loading = Panel("LoadingPanel", canvas, false);
        CanvasGroup achievments = Panel("AchievmentsPanel", canvas, false);

        HomeManager hm = Add<HomeManager>("HomeManager");
        hm.HomeCg = home;
        hm.GarageCg = garage;
        hm.LevelsCg = levels;
        hm.GiftsCg = gifts;
        hm.LoadingCg = loading;
        hm.AchievmentsPanelCg = achievments;
        // The garage buttons and texts are children of GaragePanel, so look lists them only once
        // that panel is shown.
        hm.GaragePlayBt = Btn("PlayBt", garage);
        hm.GarageWatchVideoBt = Btn("WatchVideoBt", garage);
        hm.GarageBuyCarBt = Btn("BuyCarBt", garage);
        hm.GarageCarPriceTxt = Txt("CarPriceTxt", garage);
        hm.GarageNbVideoTxt = Txt("NbVideoTxt", garage);
        // The list index follows this order: WhooshAS 0, SwapAS 1, UnlockAS 2, RewardAS 3, ClickAS
        // 4.
        foreach (string sound in new[] { "WhooshAS", "SwapAS", "UnlockAS", "RewardAS", "ClickAS" })
            hm.GarageAudioSources.Add(Add<AudioSource>(sound, hm.gameObject));
        hm.CarSelectionGo = Go("Showroom");
        // Three showroom children, Car_1 to Car_3, one for each entry of the car arrays in
        // GlobalsSingleton.
        for (int i = 1; i <= 3; i++) Go("Car_" + i, hm.CarSelectionGo);
        hm.smoothOrbitCam = cam.gameObject.AddComponent<SmoothOrbitCam>();

        AchievmentsManager am = Add<AchievmentsManager>("AchievmentsManager");
        am.AchievmentsPanel = achievments;
        am.basketTxt = Txt("BasketTxt", achievments);
        // These two texts hang from the canvas itself, not from the achievements panel, so they
        // stay shown while that panel is hidden.
        am.achievmentText = Txt("AchievmentTxt", canvas.transform);
        am.instructionText = Txt("InstructionTxt", canvas.transform);
        am.AchievmentAS = am.gameObject.AddComponent<AudioSource>();

        GiftPanelRefresher refresher = gifts.gameObject.AddComponent<GiftPanelRefresher>();
        string[] names = { "TwitterStrike", "FacebookStrike", "GplusStrike", "YoutubeStrike" };
        // The strikes are created in the order of GiftList (Twitter, Facebook, Google+, YouTube),
        // and wichone takes the same index, 0 to 3, that the GlobalsSingleton gift methods write.
        for (int i = 0; i < names.Length; i++)
        {
            StrikedGift strike = Go(names[i], gifts.gameObject, typeof(RectTransform)).AddComponent<StrikedGift>();
            // The non-empty text lets look list each strike, though only while GiftsPanel is
            // shown.
            strike.gameObject.AddComponent<Text>().text = "struck";
            strike.wichone = i;
            refresher.Strikes.Add(strike);
        }
    }

    static void Level()
    {
        Camera cam = MainCamera();
        cam.gameObject.AddComponent<RCC_Camera>();
        cam.transform.position = new Vector3(0, 10, -10);
        // The camera starts 10 up and 10 back, pitched 20 degrees down.
        cam.transform.eulerAngles = new Vector3(20, 0, 0);
        GameObject canvas = Go("Canvas", null, typeof(RectTransform));
        CameraSwitch views = cam.gameObject.AddComponent<CameraSwitch>();
        views.objects = new[] { "ChaseView", "TopView", "SideView" }.Select(view => Go(view, cam.gameObject)).ToArray();
        // Only ChaseView, the first view, is active at the start.
        views.objects[1].SetActive(false);
        views.objects[2].SetActive(false);
        views.text = Txt("CameraTxt", canvas.transform);
        Txt("PlayerScoreTxt", canvas.transform).text = "0";
        Text airTime = Txt("AirTimeTxt", canvas.transform);
        // A CanvasGroup of its own at alpha 0 keeps the air time text out of look until its alpha
        // rises.
        airTime.gameObject.AddComponent<CanvasGroup>().alpha = 0;

        LevelManager lm = Add<LevelManager>("LevelManager");
        lm.PlayerCashTxt = Txt("PlayerCashTxt", canvas.transform);
        // Level starts behind its loading panel; the end panel starts hidden.
        lm.LoadingPanelCg = Panel("LoadingPanel", canvas, true);
        lm.EndPanelCg = Panel("EndPanel", canvas, false);
        lm.GameOverTr = Go("GameOver", lm.EndPanelCg.gameObject, typeof(RectTransform)).transform;
        // The game over block starts folded to scale 0; look ignores scale, so only the end
        // panel's alpha hides it there.
        lm.GameOverTr.localScale = Vector3.zero;
        // Txt takes any Component as its parent, so the Transform serves here.
        lm.ScoreLeftToSaveTxt = Txt("ScoreLeftToSaveTxt", lm.GameOverTr);
        lm.PlayerCashEndTxt = Txt("PlayerCashEndTxt", lm.EndPanelCg);
        foreach (string panel in new[] { "SaveCashPanel", "WatchVideoPanel" })
        {
            CanvasGroup cg = Panel(panel, lm.EndPanelCg.gameObject, false);
            // Each panel gets a button named after it, with Panel replaced by Bt: SaveCashPanel
            // holds SaveCashBt and WatchVideoPanel holds WatchVideoBt.
            Btn(panel.Replace("Panel", "Bt"), cg);
            lm.EndCgDelayed.Add(cg);
        }
        lm.CashAS = Add<AudioSource>("CashAS", lm.gameObject);
        lm.WinScoreAS = Add<AudioSource>("WinScoreAS", lm.gameObject);
        lm.FlyAS = Add<AudioSource>("FlyAS", lm.gameObject);
        lm.WhooshAS = Add<AudioSource>("WhooshAS", lm.gameObject);
        lm.WhooshOutAS = Add<AudioSource>("WhooshOutAS", lm.gameObject);

        for (int i = 0; i < 2; i++)
        {
            GameObject spawn = Go("Spawn" + (i + 1));
            spawn.tag = "Spawn";
            // Two spawn points tagged Spawn, at z 0 and z 200, at height 0.5, where a car built by
            // Car stands on the ground.
            spawn.transform.position = new Vector3(0, 0.5f, i * 200);
        }
        GameObject ai = Go("AICar");
        ai.transform.position = new Vector3(10, 0.5f, 20);
        ai.AddComponent<RCC_AICarController>();
        ai.AddComponent<ResetIaCars>();
        ai.AddComponent<Rigidbody>();
        ai.AddComponent<BoxCollider>();
        BoxCollider floor = Add<BoxCollider>("Floor");
        floor.tag = "Floor";
        floor.isTrigger = true;
        // The trigger tagged Floor lies 20 units below the ground.
        floor.transform.position = new Vector3(0, -20, 0);
        Add<BoxCollider>("Ground");
        Add<RCC_ResetScene>("SceneReset");

        // The cast holds because the MenuUI factory in Register returns the menu GameObject.
        Add<MenuSceneLoader>("MenuSceneLoader").menuUI = (GameObject)Resources.Load("MenuUI");
        Add<UnityStandardAssets.SceneUtils.PlaceTargetWithMouse>("AITarget").setTargetOn = ai;
        RCC_AIWaypointsContainer path = Add<RCC_AIWaypointsContainer>("Waypoints");
        for (int i = 0; i < 3; i++)
        {
            path.waypoints.Add(Go("Waypoint" + (i + 1), path.gameObject).transform);
            // Each waypoint is positioned right after it is added, so waypoints[i] is the one just
            // made; they lie at z 50, 100 and 150.
            path.waypoints[i].position = new Vector3(0, 0, 50 * (i + 1));
        }
        RCC_AIBrakeZonesContainer zones = Add<RCC_AIBrakeZonesContainer>("BrakeZones");
        RCC_AIBrakeZone zone = Add<RCC_AIBrakeZone>("BrakeZone1", zones.gameObject);
        zone.gameObject.AddComponent<BoxCollider>().size = new Vector3(10, 2, 20);
        // The brake zone, 10 wide and 20 long, is centred at z 100 on the second waypoint, so it
        // spans z 90 to 110.
        zone.transform.position = new Vector3(0, 0, 100);
        zones.brakeZones.Add(zone.transform);
        ScreenShotAction shot = Add<ScreenShotAction>("ScreenShotZone");
        shot.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        shot.TCanvas = canvas;
        shot.CutCamera = Add<Camera>("CutCamera").gameObject;
        shot.CutCamera.SetActive(false);
        Add<PngUploader>("PngUploader");
        Add<ShockWaveDummy>("ShockWave");
    }

    static void Roof()
    {
        MainCamera().gameObject.AddComponent<RCC_Camera>();
        GameObject canvas = Go("Canvas", null, typeof(RectTransform));
        Roof_LevelManager rm = Add<Roof_LevelManager>("Roof_LevelManager");
        // CarLoaderParticle holds the prefix of the RoofCar1 to RoofCar3 prefabs.
        rm.CarLoaderParticle = "RoofCar";
        rm.TimeLeft = 60;
        rm.Levels = new GameObject[3];
        for (int i = 0; i < rm.Levels.Length; i++)
        {
            rm.Levels[i] = Go("RoofLevel" + (i + 1));
            // Each of the three levels holds one AI car, AICar1 to AICar3.
            Add<RCC_AICarController>("AICar" + (i + 1), rm.Levels[i]);
        }
        rm.LevelInfos = Txt("LevelInfos", canvas.transform);
        rm.TimeLabel = Txt("TimeLabel", canvas.transform);
        rm.LoadingPanel = Panel("LoadingPanel", canvas, true);
        rm.PausePanel = Panel("PausePanel", canvas, false);
        rm.GameWinPanel = Panel("GameWinPanel", canvas, false);
        rm.Result = Txt("Result", rm.GameWinPanel);
        rm.StarsFill = Go("StarsFill", rm.GameWinPanel.gameObject, typeof(RectTransform)).AddComponent<Image>();
        rm.StarsFill.fillAmount = 0;
        rm.GameWinEndPanel = Panel("GameWinEndPanel", canvas, false);
        rm.GameOverPanel = Panel("GameOverPanel", canvas, false);
        rm.GameOverText = Txt("GameOverText", rm.GameOverPanel);
        rm.GameOverResultPanel = Txt("GameOverResult", rm.GameOverPanel);
        rm.GameLooseEndPanel = Panel("GameLooseEndPanel", canvas, false);
        rm.CoinSound = new AudioClip { name = "Coin" };
        // The start point lies 30 units up; Rumble's lies at 200.
        Add<StartPoint>("StartPoint").transform.position = new Vector3(0, 30, 0);
        LevelEditor editor = Add<LevelEditor>("LevelEditor");
        // Nine prefabs, three per kind, in registration order; the stunt cars need the _Jointed
        // suffix, so index 0 is Car_1_Jointed, 3 is RoofCar1 and 8 is ParaCar3.
        editor.Prefabs = new[] { "Car_", "RoofCar", "ParaCar" }.SelectMany(car => new[] { 1, 2, 3 }
            .Select(i => Resources.Load(car == "Car_" ? car + i + "_Jointed" : car + i))).ToArray();
        editor.PagePrefab = (GameObject)Resources.Load("EditorPage");
        editor.BtPrefab = (GameObject)Resources.Load("EditorButton");
        editor.PanelContainer = Go("EditorPanel", canvas, typeof(RectTransform)).transform;
        editor.PanelLabel = Txt("EditorPageTxt", canvas.transform);
        GameObject reset = Btn("ResetBt", canvas.transform);
        reset.AddComponent<LevelReset>();
        reset.transform.position = new Vector3(1220, 680, 0);
    }

    static void Rumble()
    {
        MainCamera().gameObject.AddComponent<UnityStandardAssets.Utility.SmoothFollow>();
        GameObject canvas = Go("Canvas", null, typeof(RectTransform));
        RumbleOverdriveManager rm = Add<RumbleOverdriveManager>("RumbleOverdriveManager");
        // CarLoaderParticle holds the prefix of the ParaCar1 to ParaCar3 prefabs, which carry the
        // parachute.
        rm.CarLoaderParticle = "ParaCar";
        rm.Levels = new GameObject[3];
        for (int i = 0; i < rm.Levels.Length; i++) rm.Levels[i] = Go("RumbleLevel" + (i + 1));
        rm.PausePanel = Panel("PausePanel", canvas, false);
        // The car controls and the stick start shown; the pause and game over panels and both
        // tutorial images start hidden.
        rm.CarControll = Panel("CarControls", canvas, true);
        rm.Stick = Panel("Stick", canvas, true);
        rm.TutorialParaBt = Go("TutorialParaBt", canvas, typeof(RectTransform)).AddComponent<Image>();
        rm.TutorialParaBt.gameObject.SetActive(false);
        rm.UseStickBt = Go("UseStickBt", canvas, typeof(RectTransform)).AddComponent<Image>();
        rm.UseStickBt.gameObject.SetActive(false);
        rm.GameOverPanel = Panel("GameOverPanel", canvas, false);
        rm.GameOverContinuePanel = Panel("GameOverContinuePanel", canvas, false);
        rm.ClosingWall = Go("ClosingWall");
        Add<StartPoint>("StartPoint").transform.position = new Vector3(0, 200, 0);

        GameObject open = Btn("OpenParaglider", canvas.transform);
        open.transform.position = new Vector3(1180, 120, 0);
        ParachutteTrigger zone = Add<ParachutteTrigger>("ParaZone");
        zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The trigger zone gets the Image on the OpenParaglider button, not the button itself.
        zone.ParaBt = open.AddComponent<Image>();

        LandingPad pad = Add<LandingPad>("LandingPad");
        pad.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The landing pad is a trigger 300 ahead, with its TargetCenter child at its own origin.
        pad.transform.position = new Vector3(0, 0, 300);
        pad.TargetCenter = Go("TargetCenter", pad.gameObject).transform;
        pad.ScorePanel = Panel("ScorePanel", canvas, false);
        pad.ContinuePanel = Panel("ContinuePanel", canvas, false);
        // The score text lies under ScorePanel, so look shows it only once that panel is shown.
        Add<GameResult>("GameResult").ScoreTxt = Txt("ScoreTxt", pad.ScorePanel);
    }
}
