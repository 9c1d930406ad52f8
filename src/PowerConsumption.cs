/*
 * A data component holding a defences flag and a power consumption amount.
 */
using UnityEngine;

public class PowerConsumption : MonoBehaviour {

    public bool defences;
    public int consumption;

}
