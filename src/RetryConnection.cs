using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using LoginRequest = Sfs2X.Requests.LoginRequest;
using UnityEngine.SceneManagement;
using Sfs2X;


/// <summary>
/// Component with empty Start and Update; the imported login and scene namespaces are not used
/// here.
/// </summary>
public class RetryConnection : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
