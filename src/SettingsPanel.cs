/*
 * Binds a settings panel's device slider, timer slider and mute button to shared UIManager state,
 * saving each change with SaveUser. Device and timer changes also send a "cgt" or "cst" extension
 * request through SFSConnect, and each request carries both current settings. Both sliders act as
 * two-position switches: device 1 means printer ("P") and 0 means "D", while timer 0 maps to index
 * 2 and 1 maps to index 4. Init, run from Awake, wires the listeners; ChanegDeviceType applies
 * server values without firing them.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

public class SettingsPanel : MonoBehaviour
{
    [Header("Device Type")]
    public Slider gameDeviceType;
    public Text deviceTypeTxt;
    [Header("Timer Type")]
    public Slider timerType;
    public Text timerTypeTxt;
    [Header("Mute")]
    public Button muteBtn;
    public Sprite muteSprite;
    public Sprite unMuteSprite;
    public Slider mute;

    public Button closeBtn;
    [Space]
    public Button watchTuto;


    void Awake()
    {
        Init();
    }


    internal void Init()
    {
        // Clearing before adding keeps repeated Init calls from stacking duplicate handlers on
        // these controls.
        gameDeviceType.onValueChanged.RemoveAllListeners();
        gameDeviceType.onValueChanged.AddListener(DeviceTypeChanged);

        timerType.onValueChanged.RemoveAllListeners();
        timerType.onValueChanged.AddListener(TimerTypeChanged);


        mute.onValueChanged.RemoveAllListeners();
        muteBtn.onClick.AddListener(MuteChanged);

        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() =>
        {
            EnablePanel(false);
        });

        watchTuto.onClick.RemoveAllListeners();
        watchTuto.onClick.AddListener(WatchTutorial);
    }

    internal void UpdateGameDetails(bool printGame, int tType, bool muteB)
    {
        // Setting value fires onValueChanged when the value actually changes, so this can save the
        // user and send a "cgt" request through DeviceTypeChanged.
        gameDeviceType.value = printGame ? 1 : 0;
        // A tType of 2 puts the slider at 0; any other value, such as 4, puts it at 1, which can
        // likewise fire TimerTypeChanged.
        timerType.value = tType == 2 ? 0 : 1;
        muteBtn.image.sprite = muteB ? muteSprite : unMuteSprite;
    }

    void MuteChanged()
    {

        // Flips the shared mute flag and the button sprite together, then applies the mute and
        // saves so the choice persists.
        if (UIManager.Instance.muteB)
        {
            muteBtn.image.sprite = unMuteSprite;
            UIManager.Instance.muteB = false;
        }
        else
        {
            muteBtn.image.sprite = muteSprite;
            UIManager.Instance.muteB = true;
        }
        UIManager.Instance.Mute();
        UIManager.Instance.SaveUser();

    }

    private void TimerTypeChanged(float arg0)
    {
        // Slider 0 selects timer index 2, anything else selects 4; the same 2 or 4 is sent as
        // "stype" below.
        UIManager.Instance.gameTimerIndex = (int)arg0 == 0 ? 2 : 4;
        UIManager.Instance.SaveUser();

        SendTimerTypeRequest(arg0 == 0);
    }

    void SendTimerTypeRequest(bool isShort)
    {
        Debug.Log(isShort);
        ISFSObject dataObj = new SFSObject();
        dataObj.PutInt("stype", isShort ?  2 : 4);
        // The device code is read from the other slider, so the server receives both settings in
        // every request.
        dataObj.PutText("dtype", gameDeviceType.value == 1 ? "P" : "D");
        dataObj.PutText("cmd", "cst");
        SFSConnect.Instance.SendExtensionRequest("cst", dataObj);
    }

    private void DeviceTypeChanged(float arg0)
    {
        UIManager.Instance.printerGame = (arg0 == 1);
        UIManager.Instance.SaveUser();

        SendDeviceTypeRequest( arg0 == 1);

    }



    void SendDeviceTypeRequest(bool print)
    {
        ISFSObject dataObj = new SFSObject();
        // Mirrors SendTimerTypeRequest: the timer slider's current position supplies "stype"
        // beside the newly chosen device code.
        dataObj.PutInt("stype", timerType.value == 0 ? 2 : 4);
        dataObj.PutText("dtype", print ? "P" : "D");
        dataObj.PutText("cmd", "cgt");
        Debug.Log(print);
        SFSConnect.Instance.SendExtensionRequest("cgt", dataObj);
    }

    internal void EnablePanel(bool e)
    {
        gameObject.SetActive(e);
    }

    public void WatchTutorial()
    {
        // Reaches the TutorialManager through the lobby object, starts preparing the video, then
        // hides this panel.
        UIManager.Instance.lobby.GetComponent<LobbyCS>().tutorialManager.PrepareVideo();
        EnablePanel(false);
    }

    internal void ChanegDeviceType(DeveiceConfig dConfig)
    {
        string deviceType = dConfig.deviceType;
        string spinType = dConfig.spinType;

        // "M" is treated as "D" and "MP" as "P"; any other code leaves the device slider and
        // printerGame untouched, while the spin type below is still applied.
        if(deviceType== "M")
        {
            deviceType = "D";
        }

        if (deviceType == "MP")
        {
            deviceType = "P";
        }

        if (deviceType=="D"||deviceType== "P")
        {
            // SetValueWithoutNotify moves the slider without firing DeviceTypeChanged, so applying
            // server values neither saves nor sends a request back.
            gameDeviceType.SetValueWithoutNotify(deviceType=="D"? 0 :1);
            UIManager.Instance.printerGame = (deviceType=="P");
        }
        // Only the exact string "2" selects slider 0 and index 2; any other value, including null,
        // gives 1 and 4.
        timerType.SetValueWithoutNotify(spinType=="2"? 0 :1);
        UIManager.Instance.gameTimerIndex = (spinType == "2")?2:4 ;
    }
}
