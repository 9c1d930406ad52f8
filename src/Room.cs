/*
 * Holds links to the four adjacent rooms and whether walls were generated.
 */
using UnityEngine;

public class Room
{
    public Room leftNeighbour;
    public Room rightNeighbour;
    public Room downNeighbour;
    public Room upNeighbour;
    public bool generatedWalls;

}
