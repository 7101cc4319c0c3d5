// The round's scenes: entering the stage and the game itself.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void EnterGame() { GameObject root = Root(); }
    static void MainGame() { GameObject root = Root(); }
}
