/*
 * On Death it removes its PowerProduction component and has PowerManagement recalculate power.
 */
using UnityEngine;

public class SolarStation : MonoBehaviour {
	public void Death(){
		Destroy (GetComponent<PowerProduction> ());
		FindObjectOfType<PowerManagement> ().CalculatePower (true);
	}
}
