/*
 * Turns a game tile into a hover target: its Image stays hidden until the pointer enters. On enter
 * it shows the tile's gameTitle in a shared Text. On exit both are hidden again. A click hides the
 * highlight and passes gameName and index to whatever onClick callback the owner assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// The callback is optional, and the click handler checks it for null before invoking.
    /// </summary>
    public System.Action<string, int> onClick;
    public string gameName;
    public string gameTitle;
    public int index;
    public Sprite highlightSprite;
    public Sprite normalSprite;
    public Text text;
    void Awake()
    {
        // Awake and OnEnable both reset the scale to one, so a tile shows at normal size each time
        // it is reactivated.
        transform.localScale = new Vector3(1f, 1f, 1f);
        GetComponent<Image>().enabled = false;
    }


    public void OnEnable()
    {
        transform.localScale = new Vector3(1, 1, 1);
        // OnEnable checks text for null, but the pointer handlers use it directly.
        if (text)
        {
            text.gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        text.text = gameTitle;
        text.gameObject.SetActive(true);
        GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// Maps a short game code to a display name by exact, case-sensitive comparison. DC1 and AB1
    /// both return "DOUBLE CHANCE TIMER", and unknown codes return an empty string.
    /// </summary>
    string gameNameC()
    {
        if (gameName == "TC1")
        {
            return "TRIPLE CHANCE TIMER";
        }
        else if (gameName == "TC2")
        {
            return "TRIPLE CHANCE";
        }
        else if (gameName == "JJ1")
        {
            return "LUCKY CARD TIMER";
        }
        else if (gameName == "JJ2")
        {
            return "LUCKY CARD";
        }
        else if (gameName == "TB1")
        {
            return "TRIPLE BOOSTER TIMER";
        }
        else if (gameName == "STW1")
        {
            return "SPIN 2 WIN TIMER";
        }
        else if (gameName == "STW2")
        {
            return "SPIN 2 WIN";
        }
        else if (gameName == "DC1")
        {
            return "DOUBLE CHANCE TIMER";
        }
        else if (gameName == "AB1")
        {
            return "DOUBLE CHANCE TIMER";
        }
        else if (gameName == "RT5")
        {
            return "AMERICAN ROULETTE TIMER";
        }
        else if (gameName == "RT2")
        {
            return "ROULETTE 36 TIMER";
        }
        else if (gameName == "RT3")
        {
            return "ROULETTE 36";
        }
        else if (gameName == "RT6")
        {
            return "EUROPEAN ROULETTE TIMER";
        }
        else if (gameName == "DC2")
        {
            return "DOUBLE CHANCE";
        }
        else if (gameName == "TD1")
        {
            return "TRIPLE DICE TIMER";
        }
        else if (gameName == "ABC1")
        {
            return "ANDAR BAHAR CARDS";
        }
        return string.Empty;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        text.gameObject.SetActive(false);
        GetComponent<Image>().enabled = false;

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The highlight is hidden before the callback runs, so an exit event that never arrives
        // does not leave it lit.
        GetComponent<Image>().enabled = false;
        if (onClick != null)
            onClick(gameName, index);
    }
}
