// The round's scenes: entering the stage and the game itself.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void EnterGame()
    {
        GameObject root = Root();
        GameObject camera = Obj("m_objCamera", root);
        Add<Camera>(camera);
        // Fill gives the effect's unset public fields blank objects named after them, then the
        // effect is switched off. Show lists only enabled image effects on a camera, so the scene
        // starts without the grey filter.
        Fill(Add<GrayscaleEffect>(camera)).enabled = false;
        GameObject enter = Obj("EnterGame", root);
        ZTEnterGame e = Add<ZTEnterGame>(enter);
        Add<ZTEnterGameLoadTxt>(enter);
        // The camera is assigned before Fill. Fill therefore sees the field as set and makes no
        // blank object for it.
        e.m_objCamera = camera;
        Fill(e);
    }

    static void MainGame()
    {
        GameObject root = Root();
        GameObject game = Obj("Game", root);
        PGameManager m = Add<PGameManager>(game);
        Add<ZTInGameTxt>(game);
        Share share = Add<Share>(game);
        m.m_uiTextrue = Add<UITexture>(Obj("m_uiTextrue", game));

        // Ten rows of four bricks fall from the top; rows that pass -2000 below are recycled.
        GameObject bricks = Obj("Bricks", game);
        // Under Root, 960 local units are half the screen's height. A local y of 900 puts the rows
        // 900/960, about 94%, of the way from the centre to the top edge.
        bricks.transform.localPosition = new Vector3(0, 900, 0);
        PCreateBRManager maker = Add<PCreateBRManager>(bricks);
        maker.m_objBrickArray = new GameObject[10];
        for (int r = 0; r < 10; r++)
        {
            // Rows start inactive. The maker's array keeps Row r at index r, so all ten rows are
            // reachable from one component.
            GameObject row = Obj("Row" + r, bricks, false);
            PBrick p = Add<PBrick>(row);
            p.m_objBricks = new GameObject[4];
            for (int b = 0; b < 4; b++)
            {
                GameObject brick = Obj("Row" + r + "_Brick" + b, row);
                brick.tag = "brick";
                // For b = 0..3 the columns sit at x = -405, -135, 135 and 405. With 270-wide
                // colliders they tile -540..540 with no gaps.
                brick.transform.localPosition = new Vector3(-405 + 270 * b, 0, 0);
                UISprite box = Add<UISprite>(brick);
                box.spriteName = "brick";
                Add<BoxCollider>(brick).size = new Vector3(270, 270, 1);
                BrickElement e = Add<BrickElement>(brick);
                // The brick's own UISprite is its main box. The face and level sprites are
                // separate child objects.
                e.m_sprMainBox = box;
                e.m_SkelFace = Sprite("m_SkelFace", brick);
                e.m_SkeLv = Sprite("m_SkeLv", brick);
                p.m_objBricks[b] = brick;
            }
            maker.m_objBrickArray[r] = row;
        }

        // The player stands on the ground; its holder flies off when the last life is lost.
        m.m_objOffset = Obj("m_objOffset", game);
        // This is the same y, -679, as the four m_tranPos slots, so the player's holder stands in
        // their row, scaled up twentyfold.
        m.m_objOffset.transform.localPosition = new Vector3(0, -679, 0);
        m.m_objOffset.transform.localScale = new Vector3(20, 20, 1);
        // Kinematic and without gravity, the body is not moved by physics and keeps the place set
        // above.
        Rigidbody body = Add<Rigidbody>(m.m_objOffset);
        body.isKinematic = true;
        body.useGravity = false;
        m.m_tranPos = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            m.m_tranPos[i] = Obj("m_tranPos" + i, game).transform;
            // Slot i takes the x of brick column i; for example, slot 2 is at x 135.
            m.m_tranPos[i].localPosition = new Vector3(-405 + 270 * i, -679, 0);
        }

        GameObject ground = Obj("Ground", game);
        ground.tag = "ground";
        ground.transform.localPosition = new Vector3(0, -700, 0);
        // With its centre at -700 and a height of 100, the collider's top edge is at -650. At 2160
        // wide, it is twice the 1080 the brick columns span.
        Add<BoxCollider>(ground).size = new Vector3(2160, 100, 1);
        ZTGround z = Add<ZTGround>(ground);
        // The ground and the manager hold the same m_objOffset transform.
        z.m_cashedTransform = m.m_objOffset.transform;
        z.m_objHifFx = Obj("m_objHifFx", ground, false);
        Add<SleepTime>(z.m_objHifFx).sleepTime = 0.5f;
        m.m_PlayerGround = ground.transform;

        GameObject hud = Obj("HUD", game);
        m.m_uiStage = Label("m_uiStage", hud);
        m.m_uiTitleTxt = Label("m_uiTitleTxt", hud);
        m.m_Progressbar = Add<UIProgressBar>(Obj("m_Progressbar", hud));
        m.m_Progressbar.value = 0;
        m.m_uiTotalTapCount = Label("m_uiTotalTapCount", hud);
        // Face 0 goes on the HUD here and face 1 goes in the pause popup below. Both are set
        // before Fill, which leaves non-empty arrays alone.
        m.m_Face = new UISprite[2];
        m.m_Face[0] = Sprite("m_Face0", hud);
        m.m_sprLife = new UISprite[2];
        for (int i = 0; i < 2; i++)
        {
            m.m_sprLife[i] = Sprite("m_sprLife" + i, hud, "life");
        }
        m.m_uiLifeCount = Label("m_uiLifeCount", hud);
        GameObject coin = Obj("Coin", hud);
        ZTContGUI gui = Add<ZTContGUI>(coin);
        gui.m_FxCoin = Sprite("m_FxCoin", coin, "coin_fx").gameObject;
        m.m_uiCoin = Label("m_uiCoin", coin);
        m.m_objPauseBtn = Button("OnPause", hud);
        // The bomb count label is a child of the OnBomb button, so it is active only while that
        // button is.
        m.m_uiBombCount = Label("m_uiBombCount", Button("OnBomb", hud));
        m.m_objWindLeft = Obj("m_objWindLeft", game);
        m.m_objWindRight = Obj("m_objWindRight", game);
        m.m_uiTexture = Add<UITexture>(Obj("m_uiTexture", game));
        m.m_fxStar = Obj("m_fxStar", game, false);
        Add<SleepTime>(m.m_fxStar).sleepTime = 1f;

        // "You can level up" (and the tutorial's hint) with its arrow.
        m.m_objYouNeedUpGrade = Obj("m_objYouNeedUpGrade", game, false);
        m.m_sprArrow = Sprite("m_sprArrow", m.m_objYouNeedUpGrade, "arrow");
        m.m_uiUpGradeMsg = Label("m_uiUpGradeMsg", m.m_objYouNeedUpGrade);

        // Stages 1 to 5 wait on this panel for a first tap.
        m.m_objGameTutotial = Obj("m_objGameTutotial", game, false);
        // The panel is inactive, and Session.Send finds only active objects. So "click
        // OnGameStart" reaches this button only once the panel is switched on.
        Button("OnGameStart", m.m_objGameTutotial);

        // The pause popup: resume, exit, and the upgrades and bombs bought with coins.
        GameObject pause = m.m_objPopUp_Pause = Obj("m_objPopUp_Pause", game, false);
        Buttons(pause, "backToGame", "Ok_ExitGame");
        m.m_Face[1] = Sprite("m_Face1", pause);
        GameObject dmg = Button("OnZombieDmgLvUp", pause);
        m.m_uiDMGLv = Label("m_uiDMGLv", dmg);
        m.m_uiDMGValue = Label("m_uiDMGValue", dmg);
        m.m_uiDMGCurrentLv = Label("m_uiDMGCurrentLv", dmg);
        m.m_uiDMGNextLv = Label("m_uiDMGNextLv", dmg);
        m.m_uiDMGNeedCoin = Label("m_uiDMGNeedCoin", dmg);
        m.m_uiDMGWarnMsg = Label("m_uiDMGWarnMsg", dmg);
        m.m_objHandClick_Dmg = Obj("m_objHandClick_Dmg", dmg);
        GameObject sp = Button("OnZombieLvUp", pause);
        m.m_uiSPLv = Label("m_uiSPLv", sp);
        m.m_uiSPValue = Label("m_uiSPValue", sp);
        m.m_uiSPCurrentLv = Label("m_uiSPCurrentLv", sp);
        m.m_uiSPNextLv = Label("m_uiSPNextLv", sp);
        m.m_uiSPNeedCoin = Label("m_uiSPNeedCoin", sp);
        m.m_uiSPWarnMsg = Label("m_uiSPWarnMsg", sp);
        m.m_objHandClick_Sp = Obj("m_objHandClick_Sp", sp);
        GameObject bomb = Button("OnBuyCoinBomb", pause);
        m.m_uiBombBuy = Label("m_uiBombBuy", bomb);
        m.m_uiBombNeecCoin = Label("m_uiBombNeecCoin", bomb);
        m.m_uiBombWarning = Label("m_uiBombWarning", bomb);
        m.m_uiBombWarning.text = "Not enough coins!";

        // The end-of-round popup, shown by Share after the screenshot.
        share.m_objSharePopUp = Obj("m_objSharePopUp", game, false);
        // This button sits inside the inactive popup, so a click by name reaches it only after the
        // popup is shown.
        Button("GotoClearList", share.m_objSharePopUp);

        // Fill runs last so it only fills what the code above left unset, and it adds three
        // objects m_sprLine0..2 if that array is still empty. Run first, its objects would be
        // overwritten here and stay behind as stray children of Game.
        Fill(m, ("m_sprLine", 3));
    }
}
