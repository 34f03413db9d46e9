using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pager of an info panel list: previous and next buttons, the page number, and a blocker that
/// covers the pager while a page is loading, so a second click cannot move the offset meanwhile.
/// </summary>
public class PageControl : MonoBehaviour
{
    public Button increaseBtn;
    public Button decreaseBtn;
    public Text pageNumberTxt;
    public GameObject blocker;

    public void EnableBlocker(bool enable)
    {
        blocker.SetActive(enable);
    }

    public void RemoveListeners()
    {
        increaseBtn.onClick.RemoveAllListeners();
        decreaseBtn.onClick.RemoveAllListeners();
    }
}
