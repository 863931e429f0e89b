// The host's scenes, built in code in place of Unity's scene files: each holds the objects and
// fields its scripts read. Build index = registration order.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("Home", Home);
        Engine.RegisterPrefab("AdsSingleton", () => Go("AdsSingleton").AddComponent<AdsSingleton>().gameObject);
    }

    // ---- helpers ----

    public static GameObject Go(string name, GameObject parent = null, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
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
        cg.alpha = shown ? 1 : 0;
        cg.interactable = cg.blocksRaycasts = shown;
        return cg;
    }

    public static Text Txt(string name, Component parent, string tag = null)
    {
        Text t = Go(name, parent.gameObject, typeof(RectTransform)).AddComponent<Text>();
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

        CanvasGroup home = Panel("HomePanel", canvas, true);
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
        hm.GaragePlayBt = Btn("PlayBt", garage);
        hm.GarageWatchVideoBt = Btn("WatchVideoBt", garage);
        hm.GarageBuyCarBt = Btn("BuyCarBt", garage);
        hm.GarageCarPriceTxt = Txt("CarPriceTxt", garage);
        hm.GarageNbVideoTxt = Txt("NbVideoTxt", garage);
        foreach (string sound in new[] { "WhooshAS", "SwapAS", "UnlockAS", "RewardAS", "ClickAS" })
            hm.GarageAudioSources.Add(Add<AudioSource>(sound, hm.gameObject));
        hm.CarSelectionGo = Go("Showroom");
        for (int i = 1; i <= 3; i++) Go("Car_" + i, hm.CarSelectionGo);
        hm.smoothOrbitCam = cam.gameObject.AddComponent<SmoothOrbitCam>();

        AchievmentsManager am = Add<AchievmentsManager>("AchievmentsManager");
        am.AchievmentsPanel = achievments;
        am.basketTxt = Txt("BasketTxt", achievments);
        am.achievmentText = Txt("AchievmentTxt", canvas.transform);
        am.instructionText = Txt("InstructionTxt", canvas.transform);
        am.AchievmentAS = am.gameObject.AddComponent<AudioSource>();

        GiftPanelRefresher refresher = gifts.gameObject.AddComponent<GiftPanelRefresher>();
        string[] names = { "TwitterStrike", "FacebookStrike", "GplusStrike", "YoutubeStrike" };
        for (int i = 0; i < names.Length; i++)
        {
            StrikedGift strike = Go(names[i], gifts.gameObject, typeof(RectTransform)).AddComponent<StrikedGift>();
            strike.gameObject.AddComponent<Text>().text = "struck";
            strike.wichone = i;
            refresher.Strikes.Add(strike);
        }
    }
}
