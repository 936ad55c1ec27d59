// Stand-in for the app store's billing plugin: it records each purchase asked for and answers it on the next frame, unpaid (the payment is cancelled) unless a test sets paid.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Billing
{
	public static class AppStore
	{
		public const string CANCELLED = "Payment cancelled";

		// Only tests set this.
		public static bool paid;
		public static readonly List<string> requests = new List<string>();

		static readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

		// onAnswer gets the product id and, when the payment did not go through, the store's error.
		public static void Purchase(string productId, Action<string, string> onAnswer)
		{
			requests.Add(productId);
			string error = paid ? null : CANCELLED;
			answers.RemoveAll(a => a.Key > Time.frameCount);
			answers.Add(new KeyValuePair<int, Action>(Time.frameCount, () => onAnswer(productId, error)));
			World.FrameEnded -= Answer;
			World.FrameEnded += Answer;
		}

		static void Answer()
		{
			KeyValuePair<int, Action>[] due = answers.FindAll(a => a.Key < Time.frameCount).ToArray();
			foreach (KeyValuePair<int, Action> a in due)
			{
				answers.Remove(a);
				a.Value();
			}
			if (answers.Count == 0)
				World.FrameEnded -= Answer;
		}
	}
}
