using System.Collections;
using UnityEngine;

/// <summary>
/// Stands in for the missing ring script of the number wheels (TC1, DC1, AB1, JJ1): it sits on a
/// wheel child ("outerWheel", "midWheel", "innerWheel"; wheelNo 1, 2, 3) and turns it to the stop
/// of a digit, at once or in a spin that ends within spinTime seconds. A ring of fewer than ten
/// stops takes the digit modulo its stops, so a raw digit and its reduced index land alike.
/// </summary>
public class SpinWheelnew : MonoBehaviour
{
    [HideInInspector]
    public int temp;
    public int stops = 10;
    public int turns = 3;
    public float spinTime = 4f;

    /// <summary>The stop the ring shows, or is spinning to.</summary>
    public int stop { get; private set; }

    public void startRotationImmediate(string digit, int wheelNo)
    {
        StopAllCoroutines();
        stop = int.Parse(digit) % stops;
        transform.eulerAngles = new Vector3(0f, 0f, -stop * 360f / stops);
    }

    public void startRotation(string digit, int wheelNo)
    {
        StopAllCoroutines();
        stop = int.Parse(digit) % stops;
        StartCoroutine(Spin(-stop * 360f / stops, wheelNo % 2 == 1 ? -1f : 1f));
    }

    /// <summary>Outer and inner rings turn clockwise, the mid ring the other way; eases out onto the stop.</summary>
    IEnumerator Spin(float target, float dir)
    {
        float from = transform.eulerAngles.z;
        float add = dir * (turns * 360f + ((dir * (target - from)) % 360f + 360f) % 360f);
        for (float t = 0f; t < spinTime; t += Time.deltaTime)
        {
            float u = 1f - t / spinTime;
            float r = 1f - u * u * u;
            transform.eulerAngles = new Vector3(0f, 0f, from + add * r);
            yield return null;
        }
        transform.eulerAngles = new Vector3(0f, 0f, target);
    }
}
