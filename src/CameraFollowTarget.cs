using UnityEngine;

/// <summary>
/// Keeps the camera at offset from the human. tweenTime is the length of the opening camera move.
/// </summary>
public class CameraFollowTarget : Singleton<CameraFollowTarget>
{
    public float tweenTime = 2f;
    public Vector3 offset;

    void Update()
    {
        transform.position = Singleton<PlayerManager>.Instance.human.transform.position + offset;
    }
}
