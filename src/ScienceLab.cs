/*
 * Holds one public research income value; the component has no behaviour of its own.
 */
using UnityEngine;

public class ScienceLab : MonoBehaviour {
	public int researchIncome;
}
