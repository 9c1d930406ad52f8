/*
 * Places UI marks on a minimap by scaling world x and y by minimapConstant. Marks are spawned from
 * Resources prefabs under the first child of this object and kept in dictionaries keyed by the
 * marked object. After Initialize, a repeating invoke refreshes the player mark and every dynamic
 * enemy mark every half second. Static enemies, structures and metal sources are placed once and
 * not moved.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minimap : MonoBehaviour {

    public Transform player;

    public RectTransform playerMark;

    private Dictionary<GameObject, RectTransform> staticEnemieMarks = new Dictionary<GameObject, RectTransform>();
    private Dictionary<GameObject, RectTransform> dynamicEnemieMarks = new Dictionary<GameObject, RectTransform>();
    private Dictionary<GameObject, RectTransform> playerStructuresMarks = new Dictionary<GameObject, RectTransform>();

    public float levelSize;

    public float minimapSize;
    /// <summary>
    /// Must be computed before any mark is placed; left at 0, every mark lands at the map's origin.
    /// Example: minimapSize 200 and levelSize 100 give 2, so world x 25 maps to 50.
    /// </summary>
    public float minimapConstant;

    /// <summary>
    /// The repeating call starts here, so no mark moves before Initialize runs; the method it calls
    /// is the one named by StringsHolder.updateMinimap.
    /// </summary>
    public void Initialize(Transform target) {
        player = target;

        InvokeRepeating(StringsHolder.updateMinimap, 0.5f, 0.5f); //we don't need to change the Minimap every frame, twice per second should be enough
    }

    void UpdateMinimap() {
        float x = player.position.x * minimapConstant; //position of player's mark calculated
        float y = player.position.y * minimapConstant;
        playerMark.anchoredPosition = new Vector3(x, y, 0); //update position of the mark on map

        // This reads each key's transform, so a dynamic enemy must be removed through
        // RemoveDynamicEnemieMark before its object is destroyed.
        foreach (var enemy in dynamicEnemieMarks.Keys) {
            float enemyX = enemy.transform.position.x * minimapConstant;
            float enemyY = enemy.transform.position.y * minimapConstant;
            dynamicEnemieMarks[enemy].anchoredPosition = new Vector3(enemyX, enemyY, 0); //update position of Dynamic Enemy's mark
        }
    }

    public void MarkStaticEnemyOnMap(GameObject enemy) {
        float x = enemy.transform.position.x * minimapConstant;
        float y = enemy.transform.position.y * minimapConstant;

        RectTransform staticMark = 
            Instantiate(Resources.Load<GameObject>("StaticEnemyMinimapMark"), transform.GetChild(0)).GetComponent<RectTransform>();

        // Dictionary.Add throws if the same enemy is marked twice, so each object can carry only
        // one mark per dictionary.
        staticEnemieMarks.Add(enemy, staticMark);
        staticMark.anchoredPosition = new Vector3(x, y, 0);
    }

    public void MarkDynamicEnemyOnMinimap(GameObject enemy) {
        float x = enemy.transform.position.x * minimapConstant;
        float y = enemy.transform.position.y * minimapConstant;

        RectTransform dynamicMark =
            Instantiate(Resources.Load<GameObject>("StaticEnemyMinimapMark"), transform.GetChild(0)).GetComponent<RectTransform>();

        dynamicEnemieMarks.Add(enemy, dynamicMark);
        dynamicMark.anchoredPosition = new Vector3(x, y, 0);
    }

    public void RemoveStaticEnemieMark(GameObject enemy) {
        Destroy(staticEnemieMarks[enemy].gameObject);
    }

    public void RemoveDynamicEnemieMark(GameObject enemy) {
        Destroy(dynamicEnemieMarks[enemy].gameObject);
        dynamicEnemieMarks.Remove(enemy); //removing dictionary element of destroyed enemy
    }

    public void RemovePlayerStructureMark(GameObject structure) {
        Destroy(playerStructuresMarks[structure].gameObject);
    }

    public void MarkMetalsSourceOnMap(Vector3 metalsSourcePosition) {
        float x = metalsSourcePosition.x * minimapConstant;
        float y = metalsSourcePosition.y * minimapConstant;

        RectTransform metalsSourceMark =
            Instantiate(Resources.Load<GameObject>("MetalsSourceMinimapMark"), transform.GetChild(0)).GetComponent<RectTransform>(); //child 0 for making the mark appear not under the bg
        metalsSourceMark.anchoredPosition = new Vector3(x, y, 0);
    }

    public void MarkPlayerStructure(GameObject structure) {
        float x = structure.transform.position.x * minimapConstant;
        float y = structure.transform.position.y * minimapConstant;

        RectTransform structureMark =
            Instantiate(Resources.Load<GameObject>("PlayerStructureMinimapMark"), transform.GetChild(0)).GetComponent<RectTransform>();

        structureMark.anchoredPosition = new Vector3(x, y, 0);

        playerStructuresMarks.Add(structure, structureMark);
    }

    public void CalculateMinimapConstant() {
        levelSize = FindObjectOfType<LevelGenerator>().levelSize;

        minimapConstant = minimapSize / levelSize;
    }
}
