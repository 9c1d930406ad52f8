/*
 * Needs a Rigidbody on the same GameObject but declares no members.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Controls : MonoBehaviour
{
    
}
