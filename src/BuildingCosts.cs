/*
 * Lookup of building costs keyed by building name, filled in Start. Keys must match each
 * blueprint's buildResult, and lookups through the indexer throw for names not listed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingCosts : MonoBehaviour
{
    public Dictionary<string, BuildingCost> costs = new Dictionary<string, BuildingCost>();

    private void Start()
    {
        costs.Add("MiningSite", new BuildingCost(35, 3, false));
        costs.Add("Outpost", new BuildingCost(100, 0, false));
        costs.Add("CarabineTurret", new BuildingCost(20,1,true));
        costs.Add("SolarStation", new BuildingCost(45, 0, false));
        costs.Add("ScienceLab", new BuildingCost(80, 5, false));
    }
}
