namespace SC1
{
    /// <summary>
    /// The win animation on a seat's child 1: the same as JJ1's SpriteChangeJJ.
    /// </summary>
    public class BtnSpriteChange_SC : JJ1.SpriteChangeJJ
    {
    }
}
