/*
 * A ScriptableObject asset, created from the editor menu, holding an array of bonus sprites.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GameUtils/Bonus Sprites")]
public class BonusSprites : ScriptableObject
{
    public Sprite[] bonusSprites;
}
