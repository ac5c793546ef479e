/*
 * Logs a fixed test message to the console whenever OnClick is invoked.
 */
using UnityEngine;

public class MovieTest : MonoBehaviour
{

    public void OnClick()
    {
        print("testVideo");
    }

}
