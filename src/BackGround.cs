/*
 * Picks theme 0 or 1 at random on Awake and uses that one index for the background, land and tree,
 * so each array needs at least two entries.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
	public Sprite[] arrSpriteBG;

	public Sprite[] arrSpriteTree;

	public Sprite[] arrSpriteLand;

	public SpriteRenderer background;

	public SpriteRenderer tree;

	public SpriteRenderer land;

	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		int theme = Random.Range(0, 2);
		background.sprite = arrSpriteBG[theme];
		land.sprite = arrSpriteLand[theme];
		tree.sprite = arrSpriteTree[theme];
	}
}
