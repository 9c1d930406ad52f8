/*
 * Plain data holder for a technology's researched flag and research cost.
 */
using UnityEngine;

public class Technologie {
	public bool researched;
	public int researchCost;
	public Technologie(bool res, int resCost){
		researched = res;
		researchCost = resCost;
	}
}
