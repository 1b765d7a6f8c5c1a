using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it does nothing at runtime.
/// </summary>
public class FireBaseManager : MonoBehaviour
{
 
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
