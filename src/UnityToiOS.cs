using UnityEngine;

public static class UnityToiOS
{
    public static void TouchShake()
    {
        Handheld.Vibrate();
    }
}
