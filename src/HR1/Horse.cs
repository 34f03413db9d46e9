using UnityEngine;
using UnityEngine.UI;

namespace HR1
{
    /// <summary>
    /// One horse on the track, showing the HorseData GameTez gives it.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class Horse : MonoBehaviour
    {
        public HorseData horseData;
        public Text nameTxt;

        Vector3 startPos;
        bool startSet;

        /// <summary>
        /// Back on the start line (where the scene placed it), showing its horse.
        /// </summary>
        public void ResetHorse()
        {
            if (!startSet)
            {
                startPos = transform.localPosition;
                startSet = true;
            }
            LeanTween.cancel(gameObject);
            transform.localPosition = startPos;
            nameTxt.text = horseData.horseName;
            GetComponent<Image>().sprite = horseData.horseSprite;
        }

        /// <summary>
        /// Runs distance to the right of the start line in time seconds.
        /// </summary>
        public LTDescr Run(float distance, float time)
        {
            return LeanTween.moveLocalX(gameObject, startPos.x + distance, time);
        }
    }
}
