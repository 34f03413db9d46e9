using UnityEngine;

/// <summary>
/// Declares a component with no fields or methods.
/// </summary>
public class RandomPickCS : MonoBehaviour
{

}
