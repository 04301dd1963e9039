// Stand-in for the game maker's Unity component library (LB*): LBCuttingTool, cutting an object in two along a plane.
using UnityEngine;

/// <summary>
/// No mesh is split: Cut makes two copies of the object ("name_part1" on the plane's normal side, "name_part2" on the
/// other), each placed a little off the plane from the object's centre projected onto it, and deactivates the original.
/// </summary>
public class LBCuttingTool : MonoBehaviour
{
	private const float Gap = 0.02f;

	public void Cut(Plane plane, out GameObject part1, out GameObject part2)
	{
		Vector3 onPlane = transform.position - plane.normal * plane.GetDistanceToPoint(transform.position);
		part1 = MakePart(onPlane + plane.normal * Gap, "_part1");
		part2 = MakePart(onPlane - plane.normal * Gap, "_part2");
		gameObject.SetActive(false);
	}

	private GameObject MakePart(Vector3 position, string suffix)
	{
		GameObject part = (GameObject)Instantiate(gameObject);
		part.name = name + suffix;
		part.transform.parent = transform.parent;
		part.transform.localScale = transform.localScale;
		part.transform.position = position;
		part.transform.rotation = transform.rotation;
		return part;
	}
}
