// The game's scenes, built in code as the Unity scenes would hold them: the components each scene
// has, blank placeholders for the fields the scene sets, and buttons inside the panels that show
// them. Engine.SceneBuilder calls Build with the scene's name.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// The keys are the names the game loads, and several differ from their methods; for example,
    /// SelectModeScene builds SelectMode and SinarioScene builds Sinario.
    /// </summary>
    static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>
    {
        { "Logo", Logo }, { "LoaderScene", LoaderScene }, { "MainMenu", MainMenu },
        { "SelectModeScene", SelectMode }, { "SinarioScene", Sinario }, { "StageListScene", StageList },
        { "ItemShopScene", ItemShop },
        { "EnterGameScene", EnterGame }, { "MainGame", MainGame }, { "ClearStageScene", ClearStage },
        { "FailLevelScene", FailLevel }, { "RsultRankScene", RsultRank }, { "ShareTest", ShareTest }, { "GunShot", GunShot },
    };

    public static void Build(string name)
    {
        // An unknown name only logs an error, and nothing is built for that scene.
        if (s_Scenes.TryGetValue(name, out Action build)) build();
        else Debug.LogError("Scene '" + name + "' couldn't be loaded: the host has no such scene");
    }

    /// <summary>NGUI's root: world units of 2 per screen height.</summary>
    static GameObject Root()
    {
        GameObject root = Obj("UI Root");
        // At 2/1920 world units per local unit, a local y of 960 becomes world y 1.
        // Session.OnScreen maps that to (1+1)·height/2, the top pixel row.
        root.transform.localScale = Vector3.one * (2f / 1920f);
        Add<UIPanel>(root);
        Add<UICamera>(Obj("Camera", root));
        return root;
    }

    static void Logo()
    {
        GameObject root = Root();
        // Fill gives the logo component blank objects for every public field it leaves unset.
        Fill(Add<ZTLogo>(Obj("Logo", root)));
    }

    static void LoaderScene()
    {
        // This scene does not use Root, so its objects get no UI scale, UIPanel or UICamera.
        GameObject root = Obj("LoaderScene");
        DHAdsLoaderscene loader = Add<DHAdsLoaderscene>(root);
        loader.m_sprLoagding = Sprite("Loading", root, "loading").gameObject;
    }

    static void MainMenu()
    {
        GameObject root = Root();
        GameObject menu = Obj("MainMenu", root);
        Add<ZTMainMenu>(menu);
        Add<ZTLoadMainMenuTxt>(menu);
        PMenuManager m = Add<PMenuManager>(menu);

        m.m_objListOfMenu = Obj("m_objListOfMenu", menu);
        Buttons(m.m_objListOfMenu, "OnPlay", "OnSelectCharacter", "OnCompete", "Fenlania");
        m.m_objUpdateBtn = Button("YouhaveUpdate", m.m_objListOfMenu);

        m.m_objPopUpExit = Obj("m_objPopUpExit", menu);
        m.m_uiGameExit = Label("m_uiGameExit", m.m_objPopUpExit);
        // m_uiOK is the label on the OK button itself.
        m.m_uiOK = Add<UILabel>(Button("OnExitGameOk", m.m_objPopUpExit));
        Button("OnExitGameCancel", m.m_objPopUpExit);

        // Only the update popup starts inactive. The exit popup and the character panel start
        // active.
        m.m_objUpdatePopUP = Obj("m_objUpdatePopUP", menu, false);
        Button("OnExit_Update", m.m_objUpdatePopUP);

        m.m_objSelectCharacter = Obj("m_objSelectCharacter", menu);
        m.m_TranPlayerPivot = Obj("m_TranPlayerPivot", m.m_objSelectCharacter).transform;
        m.m_ObjLockArray = new GameObject[3];
        // There are four check boxes but only three locks, because character 0 gets no lock.
        m.m_objCheckBoxArray = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Parameters 0..3 name the buttons OnSelectChr0..OnSelectChr3.
            GameObject chr = Button("OnSelectChr", m.m_objSelectCharacter, i.ToString());
            m.m_objCheckBoxArray[i] = Sprite("m_objCheckBoxArray" + i, chr, "check").gameObject;
            if (i == 0) continue;
            // Lock i-1 goes on character i; for example, character 2 gets m_ObjLockArray1.
            m.m_ObjLockArray[i - 1] = Sprite("m_ObjLockArray" + (i - 1), chr, "lock").gameObject;
        }
        Button("OnExit", m.m_objSelectCharacter);
    }

    static void SelectMode()
    {
        GameObject root = Root();
        GameObject mode = Obj("SelectMode", root);
        Add<ZTSelectModeManger>(mode);
        Buttons(mode, "OnStoryMode", "OnServivalMode", "OnBackToMenu");
    }

    static void Sinario()
    {
        GameObject root = Root();
        GameObject camera = Obj("m_objCamera", root);
        Add<Camera>(camera);
        // As in EnterGame, the effect is filled and then disabled, so Show lists no filter on this
        // camera.
        Fill(Add<GrayscaleEffect>(camera)).enabled = false;
        GameObject story = Obj("Sinario", root);
        Add<ZTSinarioLoadTxt>(story);
        ZTSinarioManager m = Add<ZTSinarioManager>(story);
        m.m_objCamera = camera;
        // There are four story panels, each with a content label and a press label at the same
        // index.
        m.m_objSinario = new GameObject[4];
        m.m_uiContent = new UILabel[4];
        m.m_uiPressAnikey = new UILabel[4];
        for (int i = 0; i < 4; i++)
        {
            m.m_objSinario[i] = Obj("m_objSinario" + i, story);
            m.m_uiContent[i] = Label("m_uiContent" + i, m.m_objSinario[i]);
            m.m_uiPressAnikey[i] = Label("m_uiPressAnikey" + i, m.m_objSinario[i]);
        }
    }

    static void StageList()
    {
        GameObject root = Root();
        GameObject list = Obj("StageList", root);
        // Fill runs before the loop so that m_objPannel already holds a blank object under
        // StageList to parent the stage buttons.
        PStageListManager m = Fill(Add<PStageListManager>(list));
        ZTShowGUIStageList show = Add<ZTShowGUIStageList>(list);
        // The scene has 100 stages, each with one lock sprite and one number label.
        show.m_sprLockCheck = new UISprite[100];
        show.m_uiStageNumber = new UILabel[100];
        for (int i = 0; i < 100; i++)
        {
            // Stage i is the button OnStageNumber(i+1) with parameter i+1; for example, i = 0
            // gives OnStageNumber1. The button's own UISprite is its lock check.
            GameObject stage = Button("OnStageNumber", m.m_objPannel, (i + 1).ToString());
            show.m_sprLockCheck[i] = Add<UISprite>(stage);
            // Each stage's status gets three star objects, m_sprStar0..m_sprStar2, if its array is
            // still empty.
            Fill(Add<ZTStageStatus>(stage), ("m_sprStar", 3));
            show.m_uiStageNumber[i] = Label("m_uiStageNumber" + i, stage);
        }
        Buttons(list, "OnLeftArrow", "OnRightArrow", "OnBackToMenu");
    }
}
