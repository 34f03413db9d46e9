using UnityEngine;


public class BalanceAnim : MonoBehaviour {


    /// <summary>
    /// Deactivates this object; it stays hidden until something enables it again.
    /// </summary>
    public void OnAnimEnds()
    {
        gameObject.SetActive(false);
    }
}
