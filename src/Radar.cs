/*
 * Holds a radar structure's vision radius as a plain field.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    public int visionRadius;

}
