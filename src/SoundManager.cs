using UnityEngine;

/// <summary>
/// Holds no state or behaviour; both callbacks are empty.
/// </summary>
public class SoundManager : MonoBehaviour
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
