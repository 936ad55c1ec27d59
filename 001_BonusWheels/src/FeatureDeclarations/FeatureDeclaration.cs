using System.Collections.Generic;
using System.Reflection;

namespace FeatureDeclarations
{
	// A registered feature: its manager and the [FeatureAction] methods that FD runs by name.
	public class FeatureDeclaration
	{
		public readonly IFeature manager;
		private readonly Dictionary<string, MethodInfo> actions = new Dictionary<string, MethodInfo>();
		private readonly PropertyInfo isAvailable;

		public FeatureDeclaration(IFeature manager)
		{
			this.manager = manager;
			foreach (MethodInfo method in manager.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.IsDefined(typeof(FeatureActionAttribute), true))
				{
					actions[method.Name] = method;
				}
			}
			isAvailable = manager.GetType().GetProperty("IsAvailable", typeof(bool));
		}

		// False once the manager's object is destroyed, or while its own IsAvailable says so.
		public bool IsAvailable
		{
			get
			{
				UnityEngine.Object obj = manager as UnityEngine.Object;
				if ((object)obj != null && obj == null)
				{
					return false;
				}
				return isAvailable == null || (bool)isAvailable.GetValue(manager, null);
			}
		}

		public object Run(string action, object[] args)
		{
			MethodInfo method;
			if (!actions.TryGetValue(action, out method))
			{
				D.LogClientError("FD: " + manager.GetType().Name + " has no feature action " + action);
				return null;
			}
			return method.Invoke(manager, args);
		}
	}
}
