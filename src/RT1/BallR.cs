/*
 * Moves the object in an ellipse around its parent's origin. The radii are width and height, and
 * the angle grows by speedBall radians per second. With speedBall 5, one lap takes about 1.26
 * seconds.
 */
using UnityEngine;

namespace RT1 {
    public class BallR : MonoBehaviour {

        public float width = 200, height = 200;
        public float speedBall = 5;
        float counter;
        public void SetballParameters(float w, float h, float s) {
            width = w;
            height = h;
            speedBall = s;
        }
        void Update() {
            counter += Time.deltaTime * speedBall;
            float x = Mathf.Cos(counter) * width;
            float y = Mathf.Sin(counter) * height;
            float z = 0;

            transform.localPosition = new Vector3(x, y, z);
        }
    }
}
