// The item shop scene.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void ItemShop()
    {
        GameObject root = Root();
    }
}
