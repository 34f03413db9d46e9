/*
 * Shows the win amount in a popup. One second after SetWinData it grows to 110% scale over 0.65 s
 * and settles to full size. It stays three seconds, then shrinks to nothing and deactivates.
 */
namespace ABC1
{
    using UnityEngine;
    using UnityEngine.UI;

    public class Windialog_AB : MonoBehaviour
    {

        public Text winTxt;
        public Text winSingleTxt;


        public void SetWinData(float winChips)
        {

            gameObject.SetActive(true);
            transform.localScale = new Vector3(0f, 0f, 0f);
            winTxt.text = winChips.ToString();
            // ShowPanel and DisablePanel are called by name through Invoke, so renaming either
            // method silently breaks the sequence.
            Invoke("ShowPanel", 1f);


        }

        void ShowPanel()
        {
            LeanTween.scale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.65f).setOnComplete(() =>
            {
                LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
                Invoke("DisablePanel", 3f);
            });
        }

        internal void DisablePanel()
        {
            LeanTween.scale(gameObject, new Vector3(0f, 0f, 0f), 0.5f).setOnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
}
