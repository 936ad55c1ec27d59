/*
 * Registers feature managers by their concrete type and runs their marked actions by name through
 * FeatureDeclaration. Listeners are keyed by the feature type's full name plus the action name and
 * receive each result after the action runs. A feature that is unregistered or unavailable makes
 * every call return null, or the given default, without invoking listeners. The directory is a
 * self-generating singleton kept across scene loads.
 */
using System;
using System.Collections.Generic;
using FeatureDeclarations;

// The feature directory: feature managers register here, and others run their actions by name
// without holding a reference to them, and listen to those actions' results.
public class FD : MonoSingletonSelfGenerating<FD>
{
	private readonly Dictionary<Type, FeatureDeclaration> features = new Dictionary<Type, FeatureDeclaration>();
	private readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	void Awake()
	{
		CacheInstance();
		DontDestroyOnLoad(gameObject);
	}

	public static void RegisterManager(IFeature manager)
	{
		// Keyed by the runtime type, so IsAvailable and Execute only find the manager when T is
		// that exact type; registering a second manager of the same type replaces the first.
		Instance.features[manager.GetType()] = new FeatureDeclaration(manager);
	}

	public static bool IsAvailable<T>() where T : IFeature
	{
		FeatureDeclaration feature;
		return Instance.features.TryGetValue(typeof(T), out feature) && feature.IsAvailable;
	}

	public static void Execute<T>(string action, params object[] args) where T : IFeature
	{
		Run<T>(action, args);
	}

	// The action's result, or defaultValue while the feature is not available.
	public static R Execute<T, R>(string action, R defaultValue = default(R)) where T : IFeature
	{
		object result = Run<T>(action, null);
		// A result of another type, or the null returned for a void action, also yields
		// defaultValue.
		return result is R ? (R)result : defaultValue;
	}

	public static void AddListener<T, R>(string action, Action<R> listener) where T : IFeature
	{
		string key = Key<T>(action);
		Delegate current;
		Instance.listeners.TryGetValue(key, out current);
		// Delegate.Combine with a null current returns the listener itself, so the first listener
		// for a key needs no special case.
		Instance.listeners[key] = Delegate.Combine(current, listener);
	}

	public static void RemoveListener<T, R>(string action, Action<R> listener) where T : IFeature
	{
		string key = Key<T>(action);
		Delegate current;
		if (Instance.listeners.TryGetValue(key, out current))
		{
			Instance.listeners[key] = Delegate.Remove(current, listener);
		}
	}

	private static string Key<T>(string action)
	{
		return typeof(T).FullName + "." + action;
	}

	private static object Run<T>(string action, object[] args)
	{
		FeatureDeclaration feature;
		if (!Instance.features.TryGetValue(typeof(T), out feature) || !feature.IsAvailable)
		{
			return null;
		}
		object result = feature.Run(action, args);
		Delegate listener;
		if (Instance.listeners.TryGetValue(Key<T>(action), out listener) && listener != null)
		{
			// Every listener combined under this key receives the same result, including the null
			// returned by a void action.
			listener.DynamicInvoke(new object[] { result });
		}
		return result;
	}
}
