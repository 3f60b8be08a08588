/*
 * A star crosses the screen horizontally and disappears once it passes either edge. When an arrow
 * hits it, RandomItem is called on the arrow and both objects are hidden.
 */
using UnityEngine;

public class StarControl : MonoBehaviour
{
    private float speed;

    public void Init()
    {
        // rand is -1 or 1. With 1, the star starts at the right edge with speed 4 and moves left;
        // with -1, it starts at the left edge and moves right.
        int rand = Random.Range(0, 2) * 2 - 1;
        transform.position = new Vector3(rand * TwoPlayerManager.screenSize.x, 0);
        speed = 4 * rand;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (TwoPlayerManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }

        transform.Translate(Vector3.left * speed * Time.deltaTime);
        Vector3 pos = transform.position;
        if (pos.x < -TwoPlayerManager.screenSize.x || transform.position.x > TwoPlayerManager.screenSize.x)
        {
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A hit disables both the arrow and the star and spawns a GetItem effect at the star's
        // position.
        if (other.gameObject.tag == "arrow")
        {
            other.gameObject.GetComponent<ArrowTwoPlayer>().RandomItem();
            other.gameObject.SetActive(false);
            GameObject vfxItem = PathologicalGames.PoolManager.Pools["Pool"].Spawn("GetItem").gameObject;
            vfxItem.transform.position = transform.position;
            gameObject.SetActive(false);
        }
    }
}
