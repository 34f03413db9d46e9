/*
 * Moves an object node by node along the movePath transforms while moveBall is set, then pins it
 * to target. Update calls MoveBalll each frame. MoveBalll calls ChangeDestNode on each arrival to
 * advance currentNodeID. Passing the last node turns moveBall off and fixPos on, which hands
 * control to the snapping branch in Update.
 */
using UnityEngine;

namespace RT1 {
    public class Ball : MonoBehaviour {
        public float reachDis = 0.1f;
        public float speed = 1;
        public float alternateSpeed = 2;
        public float rotSpeed = 10;
        public Transform target;
        public bool moveBall;
        public Transform[] movePath;
        public int currentNodeID;
        public bool longPath;
        public bool startPosFix;
        public bool fixPos;

        public void MoveBalll() {
            // Runs only once, because startPosFix is cleared right after the snap to the first
            // node's local position.
            if (startPosFix) {
                transform.localPosition = movePath[0].localPosition;
                startPosFix = false;
            }
            Vector3 dest = movePath[currentNodeID].position;
            Vector3 offset = dest - transform.position;
            float maxCount = 5;
            if (currentNodeID <= 24)
                longPath = false;
            // This compares the squared distance with reachDis, so the default of 0.1 treats a
            // node as reached within about 0.32 units.
            if (offset.sqrMagnitude > reachDis) {
                offset = offset.normalized;
                transform.Translate(offset * speed * Time.deltaTime, Space.World);
                Quaternion lookRotation = Quaternion.LookRotation(offset);
            }
            else {
                Debug.Log(currentNodeID + " offset max" + offset.sqrMagnitude);
                ChangeDestNode();
            }
        }
         void OnDrawGizmos() {
             Gizmos.color = Color.cyan;
           
             Gizmos.DrawWireSphere(transform.position, reachDis);
         }

         void ChangeDestNode() {
            currentNodeID++;
            Debug.Log(currentNodeID + " nodesC");
            // Ending the path when the index equals the node count stops Update from calling
            // MoveBalll again, so movePath is never indexed past its last node.
            if (currentNodeID == movePath.Length) {
                moveBall = false;
                fixPos = true;
            }
        }
        // Update is called once per frame
        void Update() {
            if (moveBall) {
                LeanTween.cancel(gameObject);
                
                MoveBalll();
            }
                
            if (target && fixPos) {
                // The snap waits until no tween is running on the object, so a running tween can
                // finish before the position is pinned.
                if (!LeanTween.isTweening(gameObject)) {
                    LeanTween.cancel(gameObject);
                    transform.position = target.position;
                }
            }
        }
    }
}
