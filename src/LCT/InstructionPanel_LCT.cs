/*
 * Holds an instruction panel's background image and text label, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LCT
{
    public class InstructionPanel_LCT : MonoBehaviour 
    {
        public Image BG;
        public Text Txt;
    }
}
