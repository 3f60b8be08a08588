/*
 * Sits on one body-part trigger of a character and turns an arrow entering it into a hit on that
 * part. It records the part on the character, so Dead can tell a headshot. It also parents the
 * arrow to the part so it stays stuck, and forwards the arrow's velocity and ArrowControl to the
 * handler for that part.
 */
using UnityEngine;

public class CharRunCollision : MonoBehaviour {
	public CharacterBase character;
	/// <summary>
	/// The part this trigger stands for. A value the switch does not list still records the part
	/// but calls no handler.
	/// </summary>
	public TYPE_COLLISION type;
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == GameConfig.TEXT_TAG_ARROW) {
			ArrowControl arrow = other.gameObject.GetComponent<ArrowControl>();
			if (arrow.isCollision || !arrow.isReleaseBow) return;
			arrow.isCollision = true;
			character.typeCollision = this.type;
			other.transform.SetParent(this.gameObject.transform);
			other.gameObject.GetComponent<ArrowControl> ().SetCollider (this.gameObject.transform, false);
			switch (type) {
			case TYPE_COLLISION.HEAD: character.SetCollisionHead(other.gameObject.GetComponent<Rigidbody2D> ().velocity, other.gameObject.GetComponent<ArrowControl>());break;
			case TYPE_COLLISION.LEFT_HAND: character.SetCollisionHandLeft (other.gameObject.GetComponent<Rigidbody2D> ().velocity, other.gameObject.GetComponent<ArrowControl> ()); break;
			case TYPE_COLLISION.LEFT_LEG: character.SetCollisionLegLeft (other.gameObject.GetComponent<Rigidbody2D> ().velocity, other.gameObject.GetComponent<ArrowControl> ()); break;
			case TYPE_COLLISION.RIGHT_HAND: character.SetCollisionHandRight (other.gameObject.GetComponent<Rigidbody2D> ().velocity, other.gameObject.GetComponent<ArrowControl> ()); break;
			case TYPE_COLLISION.BODY: character.SetCollisionBody (other.gameObject.GetComponent<Rigidbody2D> ().velocity, other.gameObject.GetComponent<ArrowControl> ()); break;
			case TYPE_COLLISION.RIGHT_LEG: character.SetCollisionLegRight (other.gameObject.GetComponent<Rigidbody2D> ().velocity, other.gameObject.GetComponent<ArrowControl> ()); break;
			}
		}
	}
}
