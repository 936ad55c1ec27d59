using UnityEngine;

// The HUD's named places and objects (coin destination, coin stack spawns, prompts...), found by name under this object.
// A group's positions are its children.
public class TransformPositionManager : MonoSingleton<TransformPositionManager>
{
	public Transform GetPosition(string positionName)
	{
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			if (t.name == positionName)
			{
				return t;
			}
		}
		return null;
	}

	public Transform[] GetPositions(string groupName)
	{
		Transform group = GetPosition(groupName);
		Transform[] positions = new Transform[group != null ? group.childCount : 0];
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i] = group.GetChild(i);
		}
		return positions;
	}

	public GameObject GetGameObject(string objectName)
	{
		Transform t = GetPosition(objectName);
		return t != null ? t.gameObject : null;
	}

	public T GetTransformComponent<T>(string objectName) where T : Component
	{
		Transform t = GetPosition(objectName);
		return t != null ? t.GetComponent<T>() : null;
	}
}
