/*
 * Marks the hit collider's Decal at the first contact when the squared relative speed exceeds
 * magnitudeThreshold.
 */
using UnityEngine;

public class CollisionMarker : Marker {

	public float							magnitudeThreshold = 1f;

	void OnCollisionEnter (Collision collision) {
		if(collision.relativeVelocity.sqrMagnitude > magnitudeThreshold){
			Decal decal = collision.collider.GetComponent<Decal>();
			if (decal){
				Mark(decal, collision.contacts[0].point);
			}
		}
	}
}
