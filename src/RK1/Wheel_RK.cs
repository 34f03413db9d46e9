using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RK1
{
    public class Wheel_RK : MonoBehaviour
    {

        float anglePerItem;
        public List<int> prize;
        public List<AnimationCurve> animationCurves;

        public bool clockwise;

        public int[] gameItemNumber;
        int itemNumber;
        float maxAngle;
        public int randomTime;
        public System.Action<string> OnSpinComplete = null;
        public float swNum;
        void Awake()
        {
            // Integer division before the float assignment, e.g. 12 prizes give 30 degrees per
            // item.
            anglePerItem = 360 / prize.Count;
        }



        /// <summary>
        /// Target is randomTime full turns plus the drawn number's slot: randomTime 3, slot 2 at 30
        /// degrees gives 1140 clockwise or -1020 otherwise. The spin lasts swNum * randomTime
        /// seconds.
        /// </summary>
        public void StartRotation(string number)
        {
            itemNumber = gameItemNumber[int.Parse(number) - 1];
            if (clockwise)
            {
                maxAngle = 360 * randomTime + (itemNumber) * anglePerItem;
            }
            else
            {
                maxAngle = -360 * randomTime + (itemNumber) * anglePerItem;
            }
            StartCoroutine(SpinTheWheel(swNum * randomTime, maxAngle, number, false));
        }

        /// <summary>
        /// Same target with zero duration: the loop never runs, the wheel snaps there and
        /// OnSpinComplete is not raised.
        /// </summary>
        public void StartRotationImmediate(string number)
        {
            itemNumber = gameItemNumber[int.Parse(number) - 1];
            if (clockwise)
            {
                maxAngle = 360 * randomTime + (itemNumber) * anglePerItem;
            }
            else
            {
                maxAngle = -360 * randomTime + (itemNumber) * anglePerItem;
            }
            StartCoroutine(SpinTheWheel(0, maxAngle, number, true));

        }

        IEnumerator SpinTheWheel(float time, float maxAngle, string number, bool immidiate = false)
        {
            float timer = 0f;
            float startAngle = transform.eulerAngles.z;
            // Makes the curve travel relative to the current angle, so the last line lands on the
            // absolute target wherever the wheel started.
            maxAngle = maxAngle - startAngle;
            int animationCurveNumber = 0;
            while (timer < time)
            {
                //to calculate rotation
                float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
                transform.eulerAngles = new Vector3(0, 0, angle + startAngle);
                timer += Time.deltaTime;
                yield return 0;
            }
            if (immidiate == false && OnSpinComplete != null)
            {
                OnSpinComplete(number);
            }
            transform.eulerAngles = new Vector3(0, 0, maxAngle + startAngle);
        }

        internal void Reset()
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
}
