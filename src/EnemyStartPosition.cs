/*
 * Component whose only data is an enemy name set per instance.
 */
using UnityEngine;

public class EnemyStartPosition : MonoBehaviour
{
    public string enemyName;
}
