using UnityEngine;
using UnityEngine.UI;

namespace SC1
{
    /// <summary>
    /// The win animation on a seat's child 1: JJ1's SpriteChangeJJ, which takes its sprites from
    /// GameJoker; here they come from GameSC. PlayAnimation is SpriteChangeJJ's own, and the
    /// SpriteChange it invokes by name is this one.
    /// </summary>
    public class BtnSpriteChange_SC : JJ1.SpriteChangeJJ
    {
        GameSC gameS
        {
            get { return GetComponentInParent<GameSC>(); }
        }

        void Start()
        {
            GetComponent<Animator>().enabled = false;
            currentSprite = gameS.normalSprite;
            GetComponent<Image>().sprite = currentSprite;
            GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }

        /// <summary>
        /// Restores the normal sprite and removes the outline that the glow animation used.
        /// </summary>
        new public void SpriteChange()
        {
            transform.parent.GetChild(0).GetComponent<Outline>().enabled = false;
            GetComponent<Animator>().enabled = false;
            GetComponent<Image>().sprite = gameS.normalSprite;
        }
    }
}
