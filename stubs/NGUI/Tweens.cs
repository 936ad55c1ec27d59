// Stand-in for the NGUI widget plugin: tweens that move a value over frames (position, alpha, scale, color, transform).
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1, Forward = 1
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear, EaseIn, EaseOut, EaseInOut
	}

	public enum Style
	{
		Once, Loop, PingPong
	}

	public delegate void OnFinished(UITweener tween);

	float factor, sign = 1f, wait;
	bool begun;

	public Method method;
	public Style style;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	/// <summary>
	/// Ignored here: Update always steps by Time.deltaTime, while NGUI then uses unscaled real
	/// time.
	/// </summary>
	public bool ignoreTimeScale = true;
	public float delay, duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	public float tweenFactor { get { return factor; } }
	public AnimationOrTween.Direction direction { get { return sign < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	protected abstract void OnUpdate(float factor, bool isFinished);

	void Update()
	{
		if (!begun)
		{
			begun = true;
			wait = delay;
		}
		if (wait > 0f)
		{
			wait -= Time.deltaTime;
			if (wait > 0f)
				return;
		}
		factor += (duration > 0f ? Time.deltaTime / duration : 1f) * sign;
		bool done = false;
		if (style == Style.Loop)
			factor -= Mathf.Floor(factor);
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 2f - factor : -factor;
			sign = -sign;
		}
		else if (style == Style.Once)
		{
			done = sign > 0f ? factor >= 1f : factor <= 0f;
			factor = Mathf.Clamp01(factor);
		}
		OnUpdate(Ease(factor), done);
		if (!done)
			return;
		enabled = false;
		if (onFinished != null)
			onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Quadratic and smoothstep curves here; NGUI eases with sine curves, so most values between 0
	/// and 1 differ.
	/// </summary>
	float Ease(float f)
	{
		if (method == Method.EaseIn)
			f = f * f;
		else if (method == Method.EaseOut)
			f = f * (2f - f);
		else if (method == Method.EaseInOut)
			f = f * f * (3f - 2f * f);
		return animationCurve != null ? animationCurve.Evaluate(f) : f;
	}

	public void Play(bool forward = true)
	{
		sign = forward ? 1f : -1f;
		enabled = true;
	}

	public void Reset()
	{
		begun = false;
		factor = sign < 0f ? 1f : 0f;
		OnUpdate(Ease(factor), false);
	}

	/// <summary>
	/// A duration of zero or less still waits for the next Update to finish here, and
	/// animationCurve keeps any earlier value; NGUI's Begin resets the curve and applies the end
	/// value at once.
	/// </summary>
	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>();
		if (t == null)
			t = go.AddComponent<T>();
		t.begun = false;
		t.factor = 0f;
		t.sign = 1f;
		t.duration = duration;
		t.style = Style.Once;
		t.method = Method.Linear;
		t.eventReceiver = null;
		t.callWhenFinished = null;
		t.onFinished = null;
		t.enabled = true;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Prepare<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from + (to - from) * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Prepare<TweenScale>(go, duration);
		t.from = go.transform.localScale;
		t.to = scale;
		return t;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	public float alpha
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			UIWidget w = GetComponentInChildren<UIWidget>();
			return p != null ? p.alpha : w != null ? w.alpha : 1f;
		}
		set
		{
			UIPanel p = GetComponent<UIPanel>();
			UIWidget w = GetComponentInChildren<UIWidget>();
			if (p != null)
				p.alpha = value;
			else if (w != null)
				w.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Prepare<TweenAlpha>(go, duration);
		t.from = t.alpha;
		t.to = alpha;
		return t;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null)
			w.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor t = Prepare<TweenColor>(go, duration);
		UIWidget w = go.GetComponentInChildren<UIWidget>();
		t.from = w != null ? w.color : Color.white;
		t.to = color;
		return t;
	}
}

public class TweenTransform : UITweener
{
	public Transform from, to;

	/// <summary>
	/// Rotates by normalised linear blending here, not Quaternion.Slerp as in NGUI, so the path
	/// matches but the angular speed is uneven.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (from == null || to == null)
			return;
		transform.position = from.position + (to.position - from.position) * factor;
		transform.localScale = from.localScale + (to.localScale - from.localScale) * factor;
		Quaternion a = from.rotation, b = to.rotation;
		float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
		Quaternion q = new Quaternion(a.x + (s * b.x - a.x) * factor, a.y + (s * b.y - a.y) * factor, a.z + (s * b.z - a.z) * factor, a.w + (s * b.w - a.w) * factor);
		float n = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		transform.rotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
	}
}
