/*
 * Collects the arrows that hit this trap so they can be released together. A trigger contact from
 * an object tagged "arrow" records its ArrowControl and pins the arrow to this transform. Reset
 * returns every recorded arrow and hides the trap.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapControl : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "arrow")
        {
            arrow = other.gameObject.GetComponent<ArrowControl>();
            lstArrow.Add(arrow);
            arrow.SetCollider(transform, true);
            arrow.particleBlood.SetActive(false);
        }
    }

    public void Reset()
    {
        for (int i = 0; i < lstArrow.Count; i++)
        {
            lstArrow[i].Reset();
        }
        lstArrow.Clear();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Only trigger hits add to this list, and only Reset empties it.
    /// </summary>
    public List<ArrowControl> lstArrow;
    public Vector3 orgPosition;

    ArrowControl arrow;

}
