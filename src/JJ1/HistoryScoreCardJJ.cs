/*
 * Holds a score card Animator and lets the object deactivate itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
public class HistoryScoreCardJJ : MonoBehaviour
{

    public Animator scoreCard1;

    public void DisableObject() {
        gameObject.SetActive(false);
    }
}

}
