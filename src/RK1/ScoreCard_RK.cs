using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GameUtil;
using Aptitude;

namespace RK1
{
    public class ScoreCard_RK : MonoBehaviour
    {
        public Transform[] gamehistoryObjs;
        [Space()]
        public BonusSprites bonusImages;
        public Color[] numberColors;
        public Sprite[] icons;


        /// <summary>
        /// Blanks each slot: white tint, cleared texts in children 0 and 3, hidden badge in child
        /// 1; the text in child 2 and the sprite stay as they were.
        /// </summary>
        public void Reset()
        {
            foreach (Transform t in gamehistoryObjs)
            {
                t.GetComponent<Image>().color = Color.white;
                t.GetChild(0).GetComponent<Text>().text = string.Empty;
                t.GetChild(3).GetComponent<Text>().text = string.Empty;
                t.GetChild(1).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Expects keys 0 to gamehistoryObjs.Length - 1, else the lookup throws. luckyNo is
        /// 1-based: "4" picks icons[3]. A bonusSpin of 0 or 1 both show bonusSprites[0]; n shows n
        /// - 1.
        /// </summary>
        internal void ShowSpinHistory(Dictionary<int, SpinHistory> spinHistoryDict)
        {
            for (int i = 0; i < gamehistoryObjs.Length; i++)
            {
                gamehistoryObjs[i].GetChild(2).GetComponent<Text>().text = spinHistoryDict[i].drawTime;
                gamehistoryObjs[i].GetComponent<Image>().sprite = icons[int.Parse(spinHistoryDict[i].luckyNo) - 1];
                gamehistoryObjs[i].GetChild(3).GetComponent<Text>().text = spinHistoryDict[i].luckyNo;
                gamehistoryObjs[i].transform.GetChild(1).gameObject.SetActive(true);
                if (GameController.Instance.playerBonus)
                    gamehistoryObjs[i].GetChild(1).GetComponent<Image>().sprite = bonusImages.bonusSprites[spinHistoryDict[i].bonusSpin == 0 ? 0 : spinHistoryDict[i].bonusSpin - 1];
                else
                    gamehistoryObjs[i].GetChild(1).GetComponent<Image>().sprite = bonusImages.bonusSprites[0];
            }
        }


        /// <summary>
        /// The strip starts one slot width to the left and slides back over 0.75 s; slot 0 stays
        /// transparent until the slide ends.
        /// </summary>
        public void ShowScoreCardAnim()
        {
            Transform scoreT = gamehistoryObjs[0].transform.parent;
            Vector3 origin = scoreT.localPosition;
            Vector3 size = gamehistoryObjs[0].GetComponent<RectTransform>().sizeDelta;
            gamehistoryObjs[0].GetComponent<CanvasGroup>().alpha = 0;
            scoreT.localPosition = new Vector3(scoreT.localPosition.x - size.x, scoreT.localPosition.y);
            LeanTween.moveLocalX(scoreT.gameObject, origin.x, 0.75f).setOnComplete(() => {
                gamehistoryObjs[0].GetComponent<CanvasGroup>().alpha = 1;
            });
                
        }

    }
}
