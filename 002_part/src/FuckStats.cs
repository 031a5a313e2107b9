using UnityEngine;

/// <summary>
/// The quest level's state, with the camera the main camera follows there.
/// </summary>
public class FuckStats : MonoBehaviour
{
    private static FuckStats instance;
    public Camera QuestCamera;

    public static FuckStats Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }
}
