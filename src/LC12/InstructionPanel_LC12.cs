using UnityEngine;
using UnityEngine.UI;

namespace LC12
{
    /// <summary>
    /// Awake stores this component in the static instance. The last one to wake wins, and the field
    /// is not cleared on destroy.
    /// </summary>
    public class InstructionPanel_LC12 : MonoBehaviour
    {

        private static InstructionPanel_LC12 _instance;
        public static InstructionPanel_LC12 instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        public Image BG;
        public Text Txt;

        void Awake()
        {
            instance = this;
        }
    }
}
