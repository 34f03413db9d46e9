using UnityEngine;

/// <summary>
/// Scales the object by linear interpolation. Update eases toward a scale of 10 while startScale is
/// set. AlterPlayerScale takes a single step toward a chosen size.
/// </summary>
public class Result : MonoBehaviour
{
    private float scaleStep;
    private	bool startScale = false;

    
    public void ApplyScale()
    {
        
    }

    private void Update()
    {
          if(startScale)
       {
                   transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(10f, 10f, 10f), scaleStep);
        } 
             
    }

     public void AlterPlayerScale(float scaleValue, float initMagnitude,float scalingDuration)
    {
         Vector3 newSize = new Vector3(initMagnitude + scaleValue,initMagnitude +scaleValue,initMagnitude + scaleValue);
         // One step covers deltaTime over the duration. For example, 0.02 over 2 seconds moves the
         // scale 1% of the way, and Update reuses that step.
         scaleStep = Time.deltaTime / scalingDuration;
         transform.localScale = Vector3.Lerp(transform.localScale, newSize,scaleStep);

        
    }
    
   
}
