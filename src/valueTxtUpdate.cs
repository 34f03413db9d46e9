using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class valueTxtUpdate : MonoBehaviour
{
    Text Number;
    // Start is called before the first frame update
    void Start()
    {
        Number = GetComponent<Text>();
        StartCoroutine("Txt");
    }

   IEnumerator Txt()
    {
        yield return new WaitForSeconds(0.5f);
        Number.text = gameObject.transform.gameObject.name.ToString();
        Number.text = gameObject.transform.parent.name.ToString();

    }
    // Update is called once per frame
    void Update()
    {
      
    }
}
