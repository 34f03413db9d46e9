using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alert box on UIManager.alertDialog; callers set its text and then show it. Its close button
/// is shown only where the caller asks for it (the connection-loss and slow-network alerts, which
/// stay until closed); any other alert hides itself after a few seconds.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text messageTxt;
    public Button closeBtn;
    public float hideAfter = 3f;

    void Awake()
    {
        closeBtn.onClick.AddListener(Hide);
    }

    public void SetText(string message)
    {
        messageTxt.text = message;
        ButtonEnable(false);
    }

    public void ButtonEnable(bool enable)
    {
        closeBtn.gameObject.SetActive(enable);
        CancelInvoke();
        if (!enable)
        {
            Invoke("Hide", hideAfter);
        }
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
