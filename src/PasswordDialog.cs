using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

/// <summary>
/// Change-password dialog. In the NORMAL state (opened from the header's key button) the change goes
/// as an extension request, answered by password_change_success or password_change_invalid (LobbyCS).
/// In the EXPIRED_PASS state (login error 208) it goes through the login itself, answered by the
/// login error codes 209 (incorrect old password) and 210 (password changed) (LoginController).
/// </summary>
public class PasswordDialog : MonoBehaviour
{
    public InputField currentPassInput;
    public InputField newPassInput;
    public InputField confirmPassInput;
    public Button okBtn;
    public Button closeBtn;
    public Text msgTxt;

    PassPanelState state = PassPanelState.NORMAL;

    void Awake()
    {
        okBtn.onClick.AddListener(ChangePassword);
        closeBtn.onClick.AddListener(() => { EnablePanel(false, state); });
    }

    public void EnablePanel(bool enable, PassPanelState state = PassPanelState.NORMAL)
    {
        this.state = state;
        currentPassInput.text = string.Empty;
        newPassInput.text = string.Empty;
        confirmPassInput.text = string.Empty;
        msgTxt.text = string.Empty;
        gameObject.SetActive(enable);
    }

    public void ChangePassword()
    {
        if (currentPassInput.text == string.Empty || newPassInput.text == string.Empty || confirmPassInput.text == string.Empty)
        {
            msgTxt.text = Constants.PASSWORD_CHANGED_EMPTY;
            return;
        }
        if (newPassInput.text != confirmPassInput.text)
        {
            msgTxt.text = Constants.PASSWORD_CHANGED_CONF_INVALID;
            return;
        }

        msgTxt.text = string.Empty;
        ISFSObject data = new SFSObject();
        data.PutUtfString("new_password", newPassInput.text);
        if (state == PassPanelState.EXPIRED_PASS)
        {
            SFSConnect.Instance.SendLoginRequest(UIManager.Instance.login.nameInput.text, currentPassInput.text, data);
        }
        else
        {
            data.PutUtfString("old_password", currentPassInput.text);
            SFSConnect.Instance.SendExtensionRequest("change_password", data);
        }
    }
}
