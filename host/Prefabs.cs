// The prefabs that the game loads with Resources.Load("Prefabs/..."), built in code with the
// components the game gets from them. Effects carry DeadTime, as the art's prefabs do.
using UnityEngine;
using static Build;

public static class Prefabs
{
    public static void Register()
    {
        Engine.BuildingPrefab = true;
        try
        {
            Prefab("Coin", g => { Add<PCoin>(g); Add<UISprite>(g).spriteName = "coin"; });
            Prefab("heart", g => { Add<PHeart>(g); Add<UISprite>(g).spriteName = "heart"; });
            Prefab("Item", g => { Add<ZTItemElement>(g); Add<UISprite>(g); Add<BoxCollider>(g).size = new Vector3(100, 100, 1); });
            Prefab("Gauge", g =>
            {
                ZTGauge gauge = Add<ZTGauge>(g);
                gauge.m_uiSlide = Add<UISlider>(Obj("m_uiSlide", g));
                gauge.m_HpTotal = Label("m_HpTotal", g);
            });
            Prefab("Label_Dmg", g => { Add<ZTLabel>(g).m_uilabel = Add<UILabel>(g); });
            Prefab("RecordElement", g => Fill(Add<GRankElement>(g)).m_onOffLineCheck.spriteName = "online");
            for (int i = 0; i < 4; i++)
                Prefab("Player/zombie_" + i, g => { Add<PPlayer>(g); Add<UISprite>(g).spriteName = g.name; });
            foreach (string fx in new[] { "fx_explode", "ExplosionY", "bomb", "PlayerHit", "Hand_tutorial", "Fireworks-Demage", "Fireworks-SimpleYellow" })
                Prefab(fx, g => { Add<DeadTime>(g).deadTime = 1f; g.SetActive(false); }); // saved inactive: the game switches each copy on
        }
        finally { Engine.BuildingPrefab = false; }
    }

    static void Prefab(string path, System.Action<GameObject> build)
    {
        GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        build(g);
        Resources.RegisterPrefab("Prefabs/" + path, g);
    }
}
