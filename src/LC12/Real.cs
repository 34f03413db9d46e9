using UnityEngine;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace LC12
{
    /// <summary>
    /// Reel strip. While spinning it scrolls and wraps from startPos to endPos. On stop it tweens
    /// to pos[luckyNum].
    /// </summary>
    public class Real : MonoBehaviour
    {
        public bool spin = false;

        public bool stop = false;

        public bool Down;

        public int speed;

        public int luckyNum;

        public float endPos;
        public float startPos;

        /// <summary>
        /// Indexed by luckyNum, so luckyNum must be 0 to 8.
        /// </summary>
        public int[] pos = new int[] { 400, -500, -400, -300, -200, -100, 0, 100, 200 };
        public float defaultpos;

        // Use this for initialization
        void Start()
        {
            spin = false;

        }

        public void SpinToPos(int p, bool nullP = false)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, pos[p],
              transform.localPosition.z);
        }

        int l;
        // Update is called once per frame
        void Update()
        {
            if (spin)
            {
                if (Down)
                {
                    transform.Translate(Vector3.down * speed * Time.smoothDeltaTime);
                    // Moving past startPos jumps the strip to endPos, which keeps the scroll
                    // looping.
                    if (GetComponent<RectTransform>().localPosition.y <= startPos)
                    {
                        GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x,
                       endPos, GetComponent<RectTransform>().localPosition.z);
                    }
                }
                else
                {
                    transform.Translate(Vector3.up * speed * Time.smoothDeltaTime);
                    if (GetComponent<RectTransform>().localPosition.y >= startPos)
                    {
                        GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x,
                       endPos, GetComponent<RectTransform>().localPosition.z);
                    }
                }

            }

            // stop stays true until the tween's completion callback clears it.
            if (stop)
            {
                l = luckyNum;
                if (transform.localPosition.y > pos[l])
                {
                    l = luckyNum;
                }

                spin = false;
                LeanTween.moveY(GetComponent<RectTransform>(), pos[l], 0.75f).setOnComplete(() =>
                {
                    stop = false;

                });

            }

        }

        /// <summary>
        /// Cancels tweens on this object and returns it to defaultpos. The spin and stop flags are
        /// left unchanged.
        /// </summary>
        public void Reset()
        {
            LeanTween.cancel(gameObject);
            transform.localPosition = new Vector3(transform.localPosition.x, defaultpos, transform.localPosition.z);
        }





    }
}
