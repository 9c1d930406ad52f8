/*
 * Component whose Start and Update methods are empty.
 */
using UnityEngine;

public class DeadArmoredBug : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
