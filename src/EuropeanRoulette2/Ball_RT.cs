/*
 * Moves the ball around an ellipse centred on its parent's origin, advancing an angle each frame
 * by speedBall radians per second.
 */
using UnityEngine;

namespace EuropeanRoulette2{
	public class Ball_RT : MonoBehaviour {
		float counter = 0f;
		public float speedBall = 5f;

		public float width = 200f,height = 200f;

		public void SetballParameters(float w, float h, float s){
			width = w;
			height = h;
			speedBall = s;
		}

		void Update () {
			counter += Time.deltaTime * speedBall;
		 
			// width and height are the x and y radii. At the default speed of 5, one lap takes
			// 2π/5, about 1.26 seconds.
			float x = Mathf.Cos( counter )*width;
			float y = Mathf.Sin( counter )*height;
			float z = 0;
		 
			transform.localPosition = new Vector3(x,y,z);	
		}
	}
}
