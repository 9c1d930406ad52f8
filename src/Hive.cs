/*
 * On death, notifies the BugsSpawner, removes the hive's minimap mark and spawns a DeadHive prefab
 * in its place.
 */
using UnityEngine;

public class Hive : MonoBehaviour
{
    public void Death()
    {
        FindObjectOfType<BugsSpawner>().HiveDestroyed();
        FindObjectOfType<Minimap>().RemoveStaticEnemieMark(gameObject);
        Instantiate(Resources.Load<GameObject>("Enemies/DeadHive"), transform.position, Quaternion.identity);
    }
}
