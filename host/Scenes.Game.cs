// The round's scenes: entering the stage, the game itself, and the result screens.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void EnterGame() { GameObject root = Root(); }
    static void MainGame() { GameObject root = Root(); }
    static void ClearStage() { GameObject root = Root(); }
    static void FailLevel() { GameObject root = Root(); }
    static void RsultRank() { GameObject root = Root(); }
    static void ShareTest() { GameObject root = Root(); }
    static void GunShot() { GameObject root = Root(); }
}
