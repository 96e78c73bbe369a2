using UnityEngine;
/// <summary>
/// Puts the game full screen when it starts; Problem disables it in trial mode, which keeps the trial windowed.
/// </summary>
public class WindowMod : MonoBehaviour
{
    void Start()
    {
        Screen.fullScreen = true;
    }
}
