/*
 * Drives the header bar, which switches between a lobby look and an in-game look by swapping
 * sprites, button states, text styles and positions on serialized references. Awake records the
 * lobby positions of the balance and key button, and SwitchToLobby puts them back. SwitchGame
 * picks a look from the game type. CloseTripleChance and CloseLobby send requests through the
 * SFSConnect singleton. Mute flips the muteB flag together with the scene's audio sources, the
 * mute button sprite and AudioManager. The Update methods write server values into the header
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header: MonoBehaviour
{
    public Button tcTab;
    public Button lobbyTab;
    public Button closeGameBtn;
    public Button keyBtn;


    public Button exitBtn;
    public Button minBtn;

    public Sprite game2BalSprite;
    public Sprite game1BalSprite;

    public Sprite game1EnableKeySprite;
    public Sprite game1DisableKeySprite;
    public Sprite game2KeySprite;
    public Image welcomeImg;
    public GameObject balance;

    public Transform game1BalTrans;
    Vector2 game1BalVector;
    Vector2 game2BalVector;
    
    public Transform game1KeyTrans;
    Vector2 game1KeyVector;
    Vector2 game2KeyVector;

    public Text usernameTxt;

    public Text balTxt;
    public Text balChipTxt;
    public Text amuseTxt;

    public Toggle autoClaimCheckBox;

    public Sprite game1ExitNormalSprite;
    public Sprite game1ExitPressedSprite;
    
    public Sprite game1MinNormalSprite;
    public Sprite game1MinPressedSprite;
    
    public Sprite game2ExitNormalSprite;
    public Sprite game2ExitPressedSprite;
    
    public Sprite game2MinNormalSprite;
    public Sprite game2MinPressedSprite;

    public Button muteButton;
    public Sprite muteOn;
    public Sprite muteOff;

    public GameObject ClaimPopup;

    public Toggle printCheckBox;

    public GameObject headerButtonBlocker;
    public GameObject androidBanner;
    /// <summary>
    /// Mute reads this flag before flipping it, so it holds the state from before the current
    /// click.
    /// </summary>
    public bool muteB;

    public Button claimBtn;
    void Awake()
    {
        // The claim popup starts hidden and is shown only when SwitchGame handles a known game
        // type.
        ClaimPopup.SetActive(false);
        muteButton.onClick.AddListener(() => { Mute(); });
        // The inspector positions are stored here so SwitchToLobby can move the balance and key
        // button back to them after a game screen.
        game1BalVector = game1BalTrans.localPosition;
        // The second vector keeps the balance's current y and sets a fixed x of 426.
        game2BalVector = new Vector2(426, balance.transform.localPosition.y);

        game1KeyVector = game1KeyTrans.localPosition;
        game2KeyVector = new Vector2(577.3f, keyBtn.transform.localPosition.y);

    }

    void Start()
    {
        
    }

    public void CloseTripleChance()
    {
        // The same "close_game" string is used both as the payload's "cmd" value and as the
        // extension command name.
        Sfs2X.Entities.Data.ISFSObject obj = new Sfs2X.Entities.Data.SFSObject();
        obj.PutUtfString("cmd", "close_game");
        Aptitude.SFSConnect.Instance.SendExtensionRequest("close_game", obj);
    }

    public void CloseLobby()
    {
        // Leaving the lobby is done by asking the server connection to log out, not by changing
        // any panel here.
        Aptitude.SFSConnect.Instance.SendLogoutRequest();
    }

    public void Mute()
    {
        // FindObjectsOfType returns only active objects by default, so audio sources on inactive
        // objects keep their enabled state.
        AudioSource[] audios = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audioS in audios)
        {
            // Sources are set to the old flag value. If muteB was false, every active source is
            // disabled, muteB becomes true, muteOn is shown and AudioManager.Mute gets false.
            audioS.enabled = muteB;
        }
        muteB = !muteB;


        if (muteB)
        {
            muteButton.GetComponent<Image>().sprite = muteOn;
        }
        else
        {
            muteButton.GetComponent<Image>().sprite = muteOff;

        }
        AudioManager.Instance.Mute(! muteB);
    }

    public void OnSelectLobby()
    {
        Debug.Log("OnSelectLobby");
        UIManager.Instance.frontPanel.SetActive(true);
        UIManager.Instance.RestLoginAndLobby(false, true);
        UIManager.Instance.SwitchTab(true);
    }

    public void OnSelectTC()
    {
        // Unlike OnSelectLobby, this path does not reactivate the front panel and passes false for
        // both flags.
        UIManager.Instance.RestLoginAndLobby(false, false);
        UIManager.Instance.SwitchTab(false);

    }

    public void OnPasswordChange()
    {
        UIManager.Instance.passwordDialog.EnablePanel(true, Aptitude.PassPanelState.NORMAL);
    }

    public void ToggleLoobyFontOpacity(bool enable)
    {
    }

    public void EnableCloseGameBtn(bool enable)
    {
    }

    public void SwitchGame(UIManager.GameType gameType)
    {
        // These two steps run for every game type. Types not listed in the switch get only these
        // and no reskin.
        closeGameBtn.interactable = true;
        headerButtonBlocker.SetActive(false);
        SpriteState spriteState;
        SpriteState spriteState2;
        switch (gameType)
        {
            case UIManager.GameType.TC1:
                // TC1 uses the game-two sprites with custom highlighted and pressed states. It
                // also hides the amusement text and the welcome image and right-aligns the
                // username.
                ClaimPopup.SetActive(true);
                amuseTxt.gameObject.SetActive(false);
                keyBtn.GetComponent<Image>().sprite = game2KeySprite;
                keyBtn.GetComponent<Button>().interactable = false;
                welcomeImg.enabled = false;
                balance.GetComponent<Image>().sprite = game2BalSprite;
                usernameTxt.alignment = TextAnchor.MiddleRight;
                spriteState = new SpriteState();
                // Highlighted and pressed share one sprite, so hovering already looks the same as
                // pressing.
                spriteState.highlightedSprite = game2ExitPressedSprite;
                spriteState.pressedSprite = game2ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game2ExitNormalSprite;
                exitBtn.spriteState = spriteState;
                spriteState2 = new SpriteState();
                spriteState2.highlightedSprite = game2MinPressedSprite;
                spriteState2.pressedSprite = game2MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game2MinNormalSprite;
                minBtn.spriteState = spriteState2;
                amuseTxt.color = new Color32(255, 255, 255, 255);
                balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(0, 0, 0, 168);
                break;
            // STW1 swaps only the normal exit and minimize images and leaves their spriteState as
            // it was last set.
            case UIManager.GameType.STW1:
                ClaimPopup.SetActive(true);
                keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                keyBtn.GetComponent<Button>().interactable = false;
                welcomeImg.enabled = false;
                balance.GetComponent<Image>().sprite = game1BalSprite;
                usernameTxt.alignment = TextAnchor.MiddleRight;

                exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;              
                minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
                break;
            // DC1 and AB1 share this branch. It does not touch the welcome image or the username
            // alignment, so both keep their previous state.
            case UIManager.GameType.DC1:
            case UIManager.GameType.AB1:
                ClaimPopup.SetActive(true);
                keyBtn.GetComponent<Image>().sprite = game1DisableKeySprite;
                keyBtn.GetComponent<Button>().interactable = false;
                balance.GetComponent<Image>().sprite = game2BalSprite;
                balChipTxt.color = new Color32(255, 255, 255, 255);
                balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(0, 0, 0, 168);
                spriteState = new SpriteState();
                spriteState.highlightedSprite = game2ExitPressedSprite;
                spriteState.pressedSprite = game2ExitPressedSprite;
                exitBtn.GetComponent<Image>().sprite = game2ExitNormalSprite;
                exitBtn.spriteState = spriteState;
                spriteState2 = new SpriteState();
                spriteState2.highlightedSprite = game2MinPressedSprite;
                spriteState2.pressedSprite = game2MinPressedSprite;
                minBtn.GetComponent<Image>().sprite = game2MinNormalSprite;
                minBtn.spriteState = spriteState2;
                break;
        }
    }

    public void SwitchToLobby()
    {
        // Returning to the lobby stops the wheel spin sound and shows the settings button before
        // the header is reskinned.
        AudioManager.Instance.wheelSpinSound.Stop();
        UIManager.Instance.settingsBtn.gameObject.SetActive(true);
        SpriteState spriteState;
        SpriteState spriteState2;
        ClaimPopup.SetActive(false);
        androidBanner.SetActive(false);
        amuseTxt.gameObject.SetActive(false);
        keyBtn.GetComponent<Image>().sprite = game1EnableKeySprite;
        // The key button becomes clickable again only in the lobby. Every game branch in
        // SwitchGame disables it.
        keyBtn.GetComponent<Button>().interactable = true;
        welcomeImg.enabled = true;
        balance.GetComponent<Image>().sprite = game1BalSprite;
        // This restores the positions captured in Awake, undoing any move made while a game was
        // shown.
        balance.transform.localPosition = game1BalVector;
        keyBtn.transform.localPosition = game1KeyVector;
        spriteState = new SpriteState();
        spriteState.highlightedSprite = game1ExitPressedSprite;
        spriteState.pressedSprite = game1ExitPressedSprite;
        exitBtn.GetComponent<Image>().sprite = game1ExitNormalSprite;
        exitBtn.spriteState = spriteState;
        spriteState2 = new SpriteState();
        // The minimize button gets game-two highlighted and pressed sprites on top of the game-one
        // normal sprite.
        spriteState2.highlightedSprite = game2MinPressedSprite;
        spriteState2.pressedSprite = game2MinPressedSprite;
        minBtn.GetComponent<Image>().sprite = game1MinNormalSprite;
        minBtn.spriteState = spriteState2;

        amuseTxt.color = new Color32(255, 255, 255, 255);
        // The lobby uses a white shadow on the chip balance, while the game branches use black.
        // Alpha is 168 in both.
        balChipTxt.gameObject.GetComponent<Shadow>().effectColor = new Color32(255, 255, 255, 168);
    }

    internal void UpdateBalance(string bal)
    {
        // The balance goes to balChipTxt, and balTxt is left unchanged.
        balChipTxt.text = bal.ToString();
    }


    internal void UpdateUserName(string v)
    {
        usernameTxt.text = v;
    }
}
