/*
 * Stands in for the player's finger during the tutorial. It sends this object's position to the
 * player's bow as a touch begin, move and release. While Down is active, Update sends a move every
 * frame, so the object's motion becomes the drag.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public bool isMove;
    
    public void Init()
    {
       gameObject.SetActive(true);
    }

    public void DeActive()
    {
        gameObject.SetActive(false);
    }
    public void Down()
    {
        GameManager.Instance.player.bowControl.TouchBeginTutorial(transform.position);
        isMove = true;
    }

    public void Up()
    {
        isMove = false;
        GameManager.Instance.player.bowControl.TouchUpTutorial(transform.position);
        
    }

    private void Update()
    {
        if (isMove)
        {
            // The world position is sent every frame rather than only when it changes, so the
            // bow's aim follows the object continuously.
            GameManager.Instance.player.bowControl.TouchMoveTutorial(transform.position);
        }
    }

}
