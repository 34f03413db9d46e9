using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace HR1
{
    /// <summary>
    /// The race track of GameTez: counts down, runs the race to the winning horse, then calls
    /// GameTez.SpinComplete.
    /// </summary>
    public class TrackController : MonoBehaviour
    {
        public GameObject resultObj;
        public Text resultTxt;
        public Text countDownTxt;
        public Horse[] horses;
        [Space]
        public float trackLength = 1500f;
        public float raceTime = 6f;

        GameTez gameS
        {
            get { return GetComponentInParent<GameTez>(); }
        }

        /// <summary>
        /// Stops a running race or countdown and puts every horse back on the start line.
        /// </summary>
        public void Reset()
        {
            StopAllCoroutines();
            countDownTxt.text = string.Empty;
            resultObj.SetActive(false);
            foreach (Horse h in horses)
            {
                h.ResetHorse();
            }
        }

        /// <summary>
        /// The last three seconds before the race, as GameTez counts them.
        /// </summary>
        public void StartCountDown()
        {
            StartCoroutine(CountDown());
        }

        IEnumerator CountDown()
        {
            for (int i = 3; i > 0; i--)
            {
                countDownTxt.text = i.ToString();
                gameS.PlayMusic(GameUtil.Music.COUNTDOWN);
                yield return new WaitForSeconds(1f);
            }
            countDownTxt.text = string.Empty;
        }

        /// <summary>
        /// winNum is the 1-based number of the winning horse: it crosses the line after raceTime,
        /// the others up to 1.5 s later. The result is shown as the winner arrives.
        /// </summary>
        public void StartRace(string winNum)
        {
            int winner = int.Parse(winNum) - 1;
            Reset();
            gameS.audioManager.StartWheelSpin();
            for (int i = 0; i < horses.Length; i++)
            {
                float time = i == winner ? raceTime : raceTime + Random.Range(0.2f, 1.5f);
                LTDescr run = horses[i].Run(trackLength, time);
                if (i == winner)
                {
                    run.setOnComplete(() => RaceComplete(winNum));
                }
            }
        }

        void RaceComplete(string winNum)
        {
            gameS.audioManager.StopWheelSpin();
            resultTxt.text = gameS.horselist[int.Parse(winNum) - 1].horseName;
            resultObj.SetActive(true);
            gameS.SpinComplete();
        }
    }
}
