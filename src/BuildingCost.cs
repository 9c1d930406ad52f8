/// <summary>
/// Holds one building's metal cost and power need; defences selects BuildingScript's defence power
/// pool. The constructor takes metals first.
/// </summary>
public class BuildingCost
{
    public int powerRequirement;
    public int metalsRequirement;
    public bool defences;

    public BuildingCost(int metals, int power, bool def)
    {
        metalsRequirement = metals;
        powerRequirement = power;
        defences = def;
    }
}
