using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

/// <summary>
/// Hand Cursor Button used to highlight the button on mouse Hover.
/// </summary>
public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    Vector2 hotSpot;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Raises the pointer enter event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Only the STW1 game type reacts. Other types ignore hover.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.STW1:
                {
                    // Needs a Button on this object. The hover grows the button by 2.5% and only
                    // applies while it is interactable and has a child.
                    if (GetComponent<Button>().interactable && transform.childCount > 0)
                    {
                        transform.localScale = new Vector3(1.025f, 1.025f, 1.025f);
                        // The Outline and Image on the first child are optional. Each is changed
                        // only if present.
                        if (transform.GetChild(0).GetComponent<Outline>())
                        {
                            transform.GetChild(0).GetComponent<Outline>().enabled = true;
                        }
                        if (transform.GetChild(0).GetComponent<Image>())
                        {
                            transform.GetChild(0).GetComponent<Image>().color = Color.white;
                        }
                    }
                    break;
                }
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Resets scale for any game type so the hover growth does not stay after a click. The
        // outline stays on until the pointer leaves.
        transform.localScale = new Vector3(1f, 1f, 1f);

    }
    /// <summary>
    /// Raises the pointer exit event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerExit(PointerEventData eventData)
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.STW1:
                {
                    // Scale is restored even for buttons that are no longer interactable, so a
                    // button disabled while hovered still shrinks back.
                    if (transform.childCount > 0)
                    {
                        transform.localScale = new Vector3(1f, 1f, 1f);
                        if (transform.GetChild(0).GetComponent<Outline>())
                        {
                            transform.GetChild(0).GetComponent<Outline>().enabled = false;
                        }
                        if (transform.GetChild(0).GetComponent<Image>() && GetComponent<Button>().interactable)
                        {
                            transform.GetChild(0).GetComponent<Image>().color = Color.white;
                        }
                    }
                    break;
                }
        }
    }
}
