// The scenes after a round (rank, clear, fail) and the two test scenes (share, gun shot).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void ClearStage()
    {
        GameObject root = Root();
        GameObject clear = Obj("ClearStage", root);
        PClearStageManger m = Add<PClearStageManger>(clear);
        m.m_objStar = new GameObject[3];
        m.m_objFXStar = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each star sprite and its effect holder share index i, from 0 to 2.
            m.m_objStar[i] = Sprite("m_objStar" + i, clear, "star").gameObject;
            m.m_objFXStar[i] = Obj("m_objFXStar" + i, clear);
            Add<SleepTime>(m.m_objFXStar[i]).sleepTime = 1f;
        }
        // Fill runs after the arrays are set, so it keeps them and only gives blank objects to the
        // fields still unset.
        Fill(m);
        Buttons(clear, "OnNextStage", "OnShowStageList", "RePlay");
    }

    static void FailLevel()
    {
        GameObject root = Root();
        GameObject fail = Obj("FailLevel", root);
        Add<CLevelFail>(fail);
        Buttons(fail, "playAgain", "ShowList");
    }

    static void RsultRank()
    {
        GameObject root = Root();
        GameObject rank = Obj("RankResult", root);
        // Fill returns the component it fills, so the component is added and filled in one line.
        Fill(Add<ZTRankResult>(rank));
        Buttons(rank, "OnToday", "OnWeekend", "OnAllTime");

        GameObject view = Obj("RankList", rank);
        Add<UIPanel>(view);
        GameObject grid = Obj("m_grid", view);
        GRankListUIGrid list = Add<GRankListUIGrid>(grid);
        list.m_grid = Add<UIGrid>(grid);
        // The scroll view sits on RankList, the grid's parent, which also carries the panel.
        list.m_PanelDragger = Add<UIScrollView>(view);
        list.m_LoadingBar = Sprite("m_LoadingBar", rank, "loading");

        list.m_objMyRank = Obj("m_objMyRank", rank);
        // The chain relies on Fill having made an object for m_onOffLineCheck; its sprite is then
        // named "online".
        Fill(Add<GMyRank>(list.m_objMyRank)).m_onOffLineCheck.spriteName = "online";
        Buttons(rank, "OnExit", "OnNextScene");
    }

    static void ShareTest()
    {
        GameObject root = Root();
        GameObject test = Obj("ShareTest", root);
        Add<Test>(test);
        // The popup starts inactive, as it does in MainGame.
        Add<Share>(test).m_objSharePopUp = Obj("m_objSharePopUp", test, false);
    }

    static void GunShot()
    {
        GameObject root = Root();
        Add<SMGameManager>(Obj("GameManager", root));
        GameObject gun = Obj("Gun", root);
        gun.transform.localPosition = new Vector3(0, -860, 0);
        SMGunShot shot = Add<SMGunShot>(gun);
        // The ball starts inactive, holding its sprite and a SetDirection component.
        shot.m_objBall = Obj("Ball", root, false);
        Add<UISprite>(shot.m_objBall).spriteName = "ball";
        Add<SetDirection>(shot.m_objBall);
    }
}
