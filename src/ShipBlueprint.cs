/*
 * Tests a landing spot. If any 2D collider overlaps the box at centerOffset, sized by extents, the
 * blueprint cannot be landed and turns red; otherwise it can and turns green.
 */
using UnityEngine;

public class ShipBlueprint : MonoBehaviour {
	public bool canBeLanded;
	public SpriteRenderer sprite;
	public Vector2 centerOffset;
	public Vector2 extents;
	public void CheckCollision(){
		if (Physics2D.OverlapBox (transform.position + new Vector3 (centerOffset.x, centerOffset.y), new Vector2 (extents.x, extents.y), 0f) != null) {
			canBeLanded = false;
			sprite.color = Color.red;
		}else{
			canBeLanded = true;
			sprite.color = Color.green;
		}
	}
}
