using UnityEngine;

/// <summary>
/// Deactivates its own GameObject whenever OnAnimationEnd is called.
/// </summary>
public class WinAnim : MonoBehaviour
{
    public void OnAnimationEnd()
    {
        gameObject.SetActive(false);
    }
}
