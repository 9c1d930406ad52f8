using UnityEngine;

/// <summary>
/// Has empty Start and Update, so it currently adds no behaviour.
/// </summary>
public class Border : MonoBehaviour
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
