using UnityEngine;

// A game-wide handler of which there is one: created on first use and kept across scene loads.
public class DefaultHandler<T> : MonoBehaviour where T : DefaultHandler<T>
{
	public const string CREDITS = "credits";

	protected static T _Instance;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<T>();
			}
			if (_Instance == null)
			{
				_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _Instance;
		}
	}

	void Awake()
	{
		AwakeLogic();
	}

	protected virtual void AwakeLogic()
	{
		if (_Instance == null)
		{
			_Instance = (T)this;
		}
		transform.parent = null;
		DontDestroyOnLoad(gameObject);
	}

	protected void RewardPlayer(Consumable type, decimal amount, string source = "")
	{
		if (type == Consumable.credits)
		{
			App.Player.AddCredits(amount, source);
		}
	}
}
