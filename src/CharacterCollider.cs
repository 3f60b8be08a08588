/*
 * Turns an arrow touching one body part's trigger into a hit on its CharacterBase. The collider's
 * type picks which SetCollision method runs, and the arrow's current rigidbody velocity is passed
 * on so a dead part can be flung. An arrow is handled only once and stays stuck to the part it
 * hit. When the character is immortal, the arrow is only hidden.
 */
using UnityEngine;

public class CharacterCollider : MonoBehaviour
{
    /// <summary>
    /// Which part this collider stands for; it is copied into character.typeCollision on each hit.
    /// </summary>
    public TYPE_COLLISION type;
    public CharacterBase character;

    /// <summary>
    /// Reacts only to objects tagged arrow. An arrow already marked isCollision, or not yet
    /// released from the bow, is ignored, so one arrow cannot hit twice even if it passes through
    /// several part colliders.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "arrow")
        {
            ArrowControl arrow = other.gameObject.GetComponent<ArrowControl>();
            if (arrow.isCollision || !arrow.isReleaseBow) return;
            // Set before any hit logic, so later trigger events from this arrow return early.
            arrow.isCollision = true;
            character.typeCollision = type;
            // Parenting the arrow to this part makes it move with the limb, also after the ragdoll
            // falls.
            other.transform.SetParent(gameObject.transform);
            arrow.SetCollider(transform);
            // A type with no case below still keeps the arrow stuck here but applies no hit.
            switch (type)
            {
                case TYPE_COLLISION.HEAD:
                    if (arrow != null)
                    {
                        if (character.isImortal)
                        {
                            other.gameObject.SetActive(false);
                        }
                        else
                        {
                            character.SetCollisionHead(arrow.rig.velocity, arrow);
                            
                        }
                    }
                    break;
                case TYPE_COLLISION.LEFT_HAND:
                    if (arrow != null)
                    {
                        if (character.isImortal)
                        {
                            other.gameObject.SetActive(false);
                        }
                        else
                        {
                            character.SetCollisionHandLeft(arrow.rig.velocity, arrow);
                        }
                    }
                    break;
           
                case TYPE_COLLISION.BODY:
                    if (arrow != null)
                    {
                        if (character.isImortal)
                        {
                            other.gameObject.SetActive(false);
                        }
                        else
                        {
                            character.SetCollisionBody(arrow.rig.velocity, arrow);
                        }
                    }
                    break;
               
                case TYPE_COLLISION.LEFT_LEG:
                    if (arrow != null)
                    {
                        if (character.isImortal)
                        {
                            other.gameObject.SetActive(false);
                        }
                        else
                        {
                            character.SetCollisionLegLeft(arrow.rig.velocity, arrow);
                        }
                    }
                    break;
                
                case TYPE_COLLISION.RIGHT_HAND:
                    if (arrow != null)
                    {
                        if (character.isImortal)
                        {
                            other.gameObject.SetActive(false);
                        }
                        else
                        {
                            character.SetCollisionHandRight(arrow.rig.velocity, arrow);
                        }
                    }
                    break;
                
                case TYPE_COLLISION.RIGHT_LEG:

                    if (arrow != null)
                    {
                        if (character.isImortal)
                        {
                            other.gameObject.SetActive(false);
                        }
                        else
                        {
                            character.SetCollisionLegRight(arrow.rig.velocity, arrow);
                        }
                    }
                    break;
                   

            }

        }
    }
}
