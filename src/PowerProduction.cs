/*
 * Holds the power one structure adds to PowerManagement's production total.
 */
using UnityEngine;

public class PowerProduction : MonoBehaviour
{
    public int production;

}
