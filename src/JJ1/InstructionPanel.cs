/*
 * Exposes a background Image and a Text through a static instance that each Awake overwrites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
public class InstructionPanel : MonoBehaviour
{

    public Image BG;
    public Text Txt;

    public static InstructionPanel instance { get; set; }

    void Awake()
    {
        instance = this;
    }
}

}
