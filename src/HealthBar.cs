/*
 * Shows a character's health as a bar whose x scale follows the given fraction.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	public GameObject frame;
	public Transform percentHealth;

	public SpriteRenderer spriteHp;

	private float m_OffsetScaleX;
	private Color m_MyColor;
	private float m_CurrentPercent = 1;  // ratio created every time the character health changes
	void OnEnable()
	{
		// If no frame is assigned, the bar's own object is used.
		if (frame == null)
		{
			frame = transform.gameObject;
		}
		m_MyColor = new Color ();
	}

	public void SetCurrentPercent(float currentPercent)
	{
		m_CurrentPercent = currentPercent;

		float curScaleX = m_CurrentPercent;

		// Only the scale is clamped: SetCurrentPercent(1.2f) gives a scale of 1, while GetPercent
		// still returns 1.2.
		curScaleX = Mathf.Clamp (curScaleX, 0, 1);

		percentHealth.localScale = new Vector3 (curScaleX, percentHealth.localScale.y, percentHealth.localScale.z);
	}

	public float GetPercent()
	{
		return m_CurrentPercent;
	}
	/// <summary>
	/// Change color hp based on number positive
	/// </summary>
	private void ChangeColorHp(float ValueIn)
	{
		if (ValueIn >= 1) {
			m_MyColor = Color.green;
		}
		else if (ValueIn >= 0.66f)
		{
			m_MyColor = Color.yellow;
		}
		else if (ValueIn >= 0.3f)
		{
			m_MyColor = Color.red;
		}
		else if (ValueIn >= 0)
		{
			m_MyColor = Color.red;
		}

		spriteHp.color = m_MyColor;
	}
}
