/*
 * Scrolls one slot-style strip vertically while spin is set. When the strip passes startPos, it
 * wraps back to endPos, so the motion repeats. Setting stop ends spinning and tweens the strip to
 * pos[luckyNum] over 0.75 seconds; stop is cleared when the tween completes. Reset and Init move
 * the strip to fixed heights, and Init also hides the panel.
 */
using UnityEngine;

namespace RT1 {
    public class BonusSlot : MonoBehaviour
    {
    public bool spin;
    public bool stop;
    public bool Down;
    public int speed;
    public int luckyNum;
    public  float endPos;
    public float startPos;
    public float defaultpos;
    public int[] pos;
    int l;
    void Start()
    {
        
        spin = false;

    }

    private void Update()
    {
        if (spin)
        {
            if (Down)
            {
                    // speed is in local units per second, scaled by the smoothed frame time.
                    transform.Translate(Vector3.down * speed * Time.smoothDeltaTime);
                    // Moving down, reaching startPos or below jumps the strip to endPos. The
                    // upward branch wraps in the same way at startPos or above.
                    if (GetComponent<RectTransform>().localPosition.y <= startPos)
                    {
                        GetComponent<RectTransform>().localPosition=new Vector3(GetComponent<RectTransform>().localPosition.x, endPos, GetComponent<RectTransform>().localPosition.z);
                    }
                }
            else
            {
                    transform.Translate(Vector3.up * speed * Time.smoothDeltaTime);
                    if (GetComponent<RectTransform>().localPosition.y >= startPos)
                    {
                        GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().localPosition.x, endPos, GetComponent<RectTransform>().localPosition.z);
                    }
                }
        }

            // stop stays true until the tween completes, so this branch runs on each frame of the
            // landing. luckyNum must be a valid index into pos.
            if (stop)
            {
                l = luckyNum;
                if (transform.localPosition.y > pos[l])
                {
                    l = luckyNum;
                }
                spin = false;

                LeanTween.moveY(GetComponent<RectTransform>(), (float)pos[l]
                    , 0.75f).setOnComplete(() => { stop = false; });
            }

           

    }
        public void Reset()
        {
            // Cancelling first stops a landing tween from moving the strip after the reset.
            LeanTween.cancel(this.gameObject);
            transform.localPosition = new Vector3(transform.localPosition.x, defaultpos, transform.localPosition.z);
        }

    public void Init()
    {

            // Parks the strip at a fixed height of -250 before hiding the panel.
            transform.localPosition = new Vector3(transform.localPosition.x, -250f, transform.localPosition.z);
            EnablePanle(false);

        }
    public void EnablePanle(bool enable)
    {
        this.gameObject.SetActive(enable);

        
    }
}
}
