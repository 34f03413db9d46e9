using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
	public class InstructionPanel : MonoBehaviour {

		public Image BG;
		public Text Txt;

		public static InstructionPanel instance{get;set;}

		/// <summary>
		/// The last panel to wake becomes the shared instance.
		/// </summary>
		void Awake(){
			instance = this;
		}
	}
}
