/*
 * On death, reports this neuron to the BugsSpawner, removes its minimap mark, spawns a
 * DeadHiveNeuron prefab at its position and destroys itself.
 */
using UnityEngine;

public class HiveNeuron : MonoBehaviour
{
    public void Death()
    {
        FindObjectOfType<BugsSpawner>().HiveNeuronDestroyed(gameObject);
        FindObjectOfType<Minimap>().RemoveStaticEnemieMark(gameObject);
        Instantiate(Resources.Load<GameObject>("Enemies/DeadHiveNeuron"), transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
