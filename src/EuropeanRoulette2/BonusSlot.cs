/*
 * Scrolls a bonus reel strip up or down while spin is set, jumping it back to endPos each time it
 * passes startPos. When stop is set, it tweens the strip to the height that pos lists for
 * luckyNum. Reset and Init return the strip to fixed starting heights.
 */
using UnityEngine;
using EuropeanRoulette2;

namespace EuropeanRoulette2{
	public class BonusSlot : MonoBehaviour {

		public bool spin;
		public bool stop;
		public bool Down;
		public int speed;
		public int luckyNum;
		public float endPos;
		public float startPos;
		public float defaultpos;

		public int[] pos;
		int l;

		// Use this for initialization
		void Start () {
			spin = false;
		}
		
		// Update is called once per frame
		void Update () {
			// speed is in units per second through smoothDeltaTime. For example, moving down with
			// startPos -500 and endPos 500, the strip jumps to 500 once y reaches -500 and keeps
			// scrolling.
			if(spin){
				
				if(Down){
					this.transform.Translate(Vector3.down * speed * Time.smoothDeltaTime);
					if(GetComponent<RectTransform>().localPosition.y <= startPos){
						GetComponent<RectTransform>().localPosition =new Vector3(GetComponent<RectTransform>().localPosition.x,endPos,GetComponent<RectTransform>().localPosition.z);
					}
				}else{
					this.transform.Translate(Vector3.up * speed * Time.smoothDeltaTime);
					if(GetComponent<RectTransform>().localPosition.y >= startPos){
						GetComponent<RectTransform>().localPosition =new Vector3(GetComponent<RectTransform>().localPosition.x,endPos,GetComponent<RectTransform>().localPosition.z);
					}
				}
			}

			if(stop){
				 // luckyNum indexes pos, so it must lie within that array.
				 l = luckyNum;
				if(transform.localPosition.y > pos[l])
				{					
					l=luckyNum;
				}
				spin=false;							
				// spin is turned off first so the scroll does not fight the tween, and stop is
				// cleared only when the 0.75-second tween completes.
				LeanTween.moveY(GetComponent<RectTransform>(), pos[l],0.75f).setOnComplete(()=>{
					stop=false;
				});
			}

		}
		/// <summary>
		/// Reset cancels pending tweens, clears stop and puts the strip back at defaultpos, but it
		/// leaves spin as it is.
		/// </summary>
		public void Reset(){
			LeanTween.cancel(gameObject);
			stop=false;
			transform.localPosition=new Vector3(transform.localPosition.x,defaultpos,transform.localPosition.z);
		}

		public void Init()
		{
			// Init places the strip at a fixed y of -250 rather than at defaultpos, then hides the
			// panel.
			transform.localPosition = new Vector3(transform.localPosition.x,-250,transform.localPosition.z);
			EnablePanle(false);	
		} 

		public void EnablePanle(bool enable){
			gameObject.SetActive(enable);
		}
	}
}
