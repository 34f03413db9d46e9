using UnityEngine;

public class Blink : MonoBehaviour
{

    /// <summary>
    /// Deactivates this object; it stays hidden until something enables it again.
    /// </summary>
    public void OnStop()
    {
        gameObject.SetActive(false);
    }
}
