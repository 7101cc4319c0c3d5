// The scenes after a round (rank, clear, fail) and the two test scenes (share, gun shot).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void ClearStage() { GameObject root = Root(); }
    static void FailLevel() { GameObject root = Root(); }
    static void RsultRank() { GameObject root = Root(); }
    static void ShareTest() { GameObject root = Root(); }
    static void GunShot() { GameObject root = Root(); }
}
