using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A singleton that keeps info about all the time the user has spent playing the game
/// </summary>
public class GameProgress : MonoBehaviour {

    /// <summary>
    /// Counted down by MissionResult when a sector is cleared; reaching zero or below ends the game
    /// in victory.
    /// </summary>
    public int contaminatedChunks; //how many chunks are contaimnated according to the game logic
    public int bugsKilled; //how many bugs the user has killed total
    public int armoredBugsKilled;
    public int samplesCollected;
    public int shotsFired;
}
