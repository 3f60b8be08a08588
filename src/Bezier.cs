/*
 * When the object starts, places copies of a prefab along a quadratic Bezier curve through three
 * control transforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bezier : MonoBehaviour
{
	public Transform[] controlPoints;

	public GameObject prefabs;

	private int curveCount;

	private int layerOrder;

	private List<GameObject> arrGameObject;

	private int SEGMENT_COUNT = 10;

	private void Start()
	{
		DrawPoint();
	}

	public List<Vector3> GetBezier(Vector3 fromPos, Vector3 midPos, Vector3 toPos)
	{
		List<Vector3> list = new List<Vector3>();
		for (float t = 0f; t < 1f; t += 0.1f)
		{
			// Quadratic Bezier in nested-lerp form. At t = 0.5 with points (0,0), (1,2) and (2,0),
			// this gives 0.5*(0.5,1) + 0.5*(1.5,1) = (1,1).
			Vector3 point = (1f - t) * ((1f - t) * fromPos + t * midPos) + t * ((1f - t) * midPos + t * toPos);
			list.Add(point);
		}
		list.Add(toPos);
		return list;
	}

	public void DrawPoint()
	{
		// Needs at least three control points. The list is rebuilt on each call, so every sample
		// gets a new instance.
		List<Vector3> bezier = GetBezier(controlPoints[0].position, controlPoints[1].position, controlPoints[2].position);
		arrGameObject = new List<GameObject>();
		for (int i = 0; i < bezier.Count; i++)
		{
			if (i >= arrGameObject.Count)
			{
				arrGameObject.Add(Object.Instantiate(prefabs, bezier[i], transform.rotation));
			}
			else
			{
				arrGameObject[i].transform.position = bezier[i];
			}
		}
	}
}
