/*
 * Flags one bug publishes for colliding bugs to read.
 */
using UnityEngine;

public class BugsContactScript : MonoBehaviour
{
    public bool closeEnough;
    public bool goingAroundMate;
}
