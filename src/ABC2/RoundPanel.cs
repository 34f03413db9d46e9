/*
 * Drives one betting round panel: ActivatePanel swaps the background sprite, toggles an input
 * blocker and starts or stops a looping glow tween, and UpdateChipsOnSeat forwards chip changes to
 * the andar or bahar bet button. The panel is activated as soon as it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

namespace ABC2{
	public class RoundPanel : MonoBehaviour {
		public Image backgroundImg;
		public Sprite normalSprite;
		public Sprite highlighSprite;
		public Image glow;

		[Space (10)]
		public BetButtonAB andarButton;
		public BetButtonAB baharButton;

		[Space (10)]
		public GameObject blocker;

		// Use this for initialization
		void Start () {
			ActivatePanel(true);
		}

		public void ActivatePanel(bool enable){
			if(enable){
				blocker.SetActive(false);
				backgroundImg.sprite = highlighSprite;
				
				glow.gameObject.SetActive(true);
				glow.color = new Color(255f,255f,255f,0);
				// The ping-pong tween keeps looping until LeanTween.cancel runs on the glow
				// object, which is why the inactive branch cancels it.
				LeanTween.alpha(glow.GetComponent<RectTransform>(), 2, 0.5f).setLoopPingPong(int.MaxValue);
			}else{
				blocker.SetActive(true);
				backgroundImg.sprite = normalSprite;
				glow.gameObject.SetActive(false);
				LeanTween.cancel(glow.gameObject);
			}
		}

		public void UpdateChipsOnSeat(string seat, int chips, bool undo){
			// Only the exact string "0" picks the andar button; any other seat goes to bahar. The
			// undo flag picks the two-argument valueUpdates overload.
			if(seat == "0"){
				if(undo){
					andarButton.valueUpdates(chips,true);
				}else{
					andarButton.valueUpdates(chips);
				}
			}else{
				if(undo){
					baharButton.valueUpdates(chips,true);	
				}else{
					baharButton.valueUpdates(chips);
				}
			}
		}

		public void Clear(){
			// This blanks the label at child 0's child 1 of each button, so the button hierarchy
			// must keep that layout.
			andarButton.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = string.Empty;
			baharButton.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = string.Empty;
		}
	}
}
