/*
 * Holds a map size and a bug spread value for starting a mission.
 */
using UnityEngine;

public class LaunchSettings : MonoBehaviour
{
    public int mapSize;
    public int bugsSpread;

    public LaunchSettings (int map, int spread){
        mapSize = map;
        bugsSpread = spread;
    }
}
