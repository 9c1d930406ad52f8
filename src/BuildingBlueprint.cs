/*
 * Tests whether a building blueprint can be placed at its current position and tints it green or
 * red. CheckCollision recomputes everything from scratch, so results reflect only the blueprint's
 * position at the last call.
 */
using UnityEngine;

public class BuildingBlueprint : MonoBehaviour
{
    public string requirement;
    public int cloudSize;
    public string buildResult;
    public Vector2 extents;
    public Vector2 centerOffset;

    public bool canBePlaced;
    public bool requirementMet;
    public bool overlapsWithBuilding;

    public SpriteRenderer sprite;
    /// <summary>
    /// Kept from the last check so BuildingScript.Build can destroy obstacles inside the footprint.
    /// </summary>
    public Collider2D[] colliders;

    public void CheckCollision()
    {
        overlapsWithBuilding = false;
        requirementMet = false;
        // The box is centred at position plus centerOffset and uses extents as its full size; any
        // collider tagged as a player object blocks placement.
        colliders = Physics2D.OverlapBoxAll((Vector2)(transform.position + new Vector3(centerOffset.x, centerOffset.y, 0)),
            new Vector2(extents.x, extents.y), 0);
        for(int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject.CompareTag(StringsHolder.playerObjectTag))
            {
                overlapsWithBuilding = true;
                break;
            }
        }
        if (string.IsNullOrEmpty(requirement))
        {
            requirementMet = true;
        }
        else
        {
            // A requirement is met only when the collider at that same centre point is named
            // requirement plus "Requirement", for example XRequirement for requirement X.
            Collider2D collider = Physics2D.OverlapPoint((Vector2)(transform.position + new Vector3(centerOffset.x, centerOffset.y, 0)));
            if(collider && collider.gameObject.name == requirement + "Requirement")
            {
                requirementMet = true;
            }
        }
        if(requirementMet && !overlapsWithBuilding)
        {
            canBePlaced = true;
            sprite.color = Color.green;
        }
        else if(!requirementMet || overlapsWithBuilding)
        {
            canBePlaced = false;
            sprite.color = Color.red;
        }
    }
}
