/*
 * Tracks the power balance between production and two consumer pools, ordinary and defensive, each
 * measured against the full production total. Each calculation rescans the scene for
 * PowerProduction and PowerConsumption components and rebuilds the totals and per-pool lists.
 * CalculatePower then turns off random structures from the pool chosen by its flag when that pool
 * draws more than is produced. The turn-off methods rely on the lists and totals from a fresh
 * CalculatePowerConsumption call, so they must run after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerManagement : MonoBehaviour
{
    /// <summary>
    /// Production minus ordinary consumption, and below it production minus defensive consumption;
    /// a negative value is a deficit.
    /// </summary>
    public int powerAvialable;
    public int powerDefenceAvialable;

    public int defencesConsumption;
    public int consumption; 
    public int production;

    public List<PowerConsumption> consumptionStructures;
    public List<PowerConsumption> consumptionDefenciveStructures;
    /// <summary>
    /// The defence flag picks the only pool that may be turned off; the other pool is totalled but
    /// left running.
    /// </summary>
    public void CalculatePower(bool defence)
    {
      
        CalculatePowerProduction();
        CalculatePowerConsumption();

        powerAvialable = production - consumption;
        powerDefenceAvialable = production - defencesConsumption;

        if (defence && defencesConsumption > production)
        {
            TurnOffDefenciveStructures();
        }
        else if (!defence && consumption > production)
        {
            TurnOffStructures();
        }

    }

    /// <summary>
    /// Computes the same totals as CalculatePower but never turns anything off.
    /// </summary>
    public void CalculatePowerForBuilding()
    {
        CalculatePowerProduction();
        CalculatePowerConsumption();

        powerAvialable = production - consumption;
        powerDefenceAvialable = production - defencesConsumption;
    }

    public void CalculatePowerConsumption()
    {
        consumption = 0;
        defencesConsumption = 0;
        // The lists are rebuilt from scratch, so structures gone since the last scan drop out.
        consumptionStructures.Clear();
        consumptionDefenciveStructures.Clear();

        PowerConsumption[] cons = FindObjectsOfType<PowerConsumption>();

        for (int i = 0; i < cons.Length; i++)
        {
            if (cons[i].defences)
            {
                defencesConsumption += cons[i].consumption;
                consumptionDefenciveStructures.Add(cons[i]);
            }
            else
            {
                consumptionStructures.Add(cons[i]);
                consumption += cons[i].consumption;
            }
        }
    }
    public void CalculatePowerProduction()
    {
        production = 0;
        PowerProduction[] prod = FindObjectsOfType<PowerProduction>();

        for (int i = 0; i < prod.Length; i++)
        {
            production += prod[i].production;
        }
    }

    public void TurnOffStructures()
    {
        // With consumption 30 and production 20, required is 10; turning off a 4 and then a 7
        // leaves -1 and stops the loop, so more than the deficit can be cut.
        int required = consumption - production;

        while(required > 0)
        {
            // RandomInt includes its max, so Count - 1 is the last valid index.
            int i = RandomGenerator.RandomInt(0, consumptionStructures.Count - 1);
            consumptionStructures[i].SendMessage("TurnOff");

            consumption -= consumptionStructures[i].consumption;

            required -= consumptionStructures[i].consumption;

            // Removing the structure stops it being picked twice; powerAvialable keeps the value
            // set before this loop.
            consumptionStructures.Remove(consumptionStructures[i]);

        }


    }

    /// <summary>
    /// Works like TurnOffStructures, but on the defensive list and defencesConsumption.
    /// </summary>
    public void TurnOffDefenciveStructures()
    {
        int required = defencesConsumption - production;

        while (required > 0)
        {
            int i = RandomGenerator.RandomInt(0, consumptionDefenciveStructures.Count - 1);
            consumptionDefenciveStructures[i].SendMessage("TurnOff");

            defencesConsumption -= consumptionDefenciveStructures[i].consumption;

            required -= consumptionDefenciveStructures[i].consumption;

            consumptionDefenciveStructures.Remove(consumptionDefenciveStructures[i]);

        }


    }
    
    
    


}
