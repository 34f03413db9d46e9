/*
 * Plays an Image animation, then restores GameJoker's normal sprite. PlayAnimation enables the
 * Animator and schedules SpriteChange 6.5 seconds later, which also turns off the outline on the
 * parent's first child.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{

public class SpriteChangeJJ : MonoBehaviour
{
    public Sprite currentSprite;
    GameJoker gj;
    public bool glowPink;

    void Start()
    {
        GetComponent<Animator>().enabled = false;
        gj = UIManager.Instance.game.GetComponent<GameJoker>();
        currentSprite = gj.normalSprite;
        GetComponent<Image>().sprite = currentSprite;
        // Opaque white, so the sprite is shown with its own colours.
        GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void SpriteChange()
    {
        transform.parent.GetChild(0).GetComponent<Outline>().enabled = false;
        GetComponent<Animator>().enabled = false;
        GetComponent<Image>().sprite = gj.normalSprite;
    }

    public void PlayAnimation()
    {
        GetComponent<Animator>().enabled = true;
        // Invoke finds the method by its name, so renaming SpriteChange would stop the restore.
        Invoke("SpriteChange", 6.5f);
    }
}

}
