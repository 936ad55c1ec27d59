// Stand-in for the GoKit tween library: the tweens and the tween chain.
using System;
using System.Collections.Generic;

public abstract class AbstractGoTween
{
	public bool autoRemoveOnComplete = true;
	internal bool inChain;
	protected bool playing, complete;
	Action<AbstractGoTween> onCompleteHandler;

	public void setOnCompleteHandler(Action<AbstractGoTween> handler)
	{
		onCompleteHandler = handler;
	}

	public void play()
	{
		playing = true;
		if (!inChain)
			Go.add(this);
	}

	public void destroy()
	{
		playing = false;
		Go.remove(this);
	}

	internal bool update(float deltaTime)
	{
		if (complete)
			return true;
		if (!playing || !step(deltaTime))
			return false;
		complete = true;
		playing = false;
		onCompleteHandler?.Invoke(this);
		return true;
	}

	protected abstract bool step(float deltaTime);

	internal abstract bool hasTarget(object target);
}

public class GoTween : AbstractGoTween
{
	readonly object target;
	readonly float duration;
	readonly GoTweenConfig config;
	object[] starts;
	float elapsed;
	int iteration;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		setOnCompleteHandler(config.onCompleteHandler);
	}

	public void restart()
	{
		elapsed = 0f;
		iteration = 0;
		complete = false;
		if (starts != null)
			apply(0f);
		play();
	}

	protected override bool step(float deltaTime)
	{
		elapsed += deltaTime;
		if (elapsed < config.delay)
			return false;
		if (starts == null)
		{
			starts = config.properties.ConvertAll(p => p.get(target)).ToArray();
			config.onBeginHandler?.Invoke(this);
		}
		float t = duration > 0f ? Math.Min((elapsed - config.delay) / duration, 1f) : 1f;
		apply(Go.ease(config.easeType, t));
		config.onUpdateHandler?.Invoke(this);
		if (t < 1f)
			return false;
		if (config.iterations < 0 || ++iteration < config.iterations)
		{
			elapsed -= duration;
			return false;
		}
		return true;
	}

	void apply(float eased)
	{
		for (int i = 0; i < starts.Length; i++)
			config.properties[i].apply(target, starts[i], eased);
	}

	internal override bool hasTarget(object target)
	{
		return this.target == target;
	}
}

public class GoTweenChain : AbstractGoTween
{
	readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
	int index;

	public GoTweenChain append(AbstractGoTween tween)
	{
		tween.inChain = true;
		items.Add(tween);
		return this;
	}

	public GoTweenChain appendDelay(float seconds)
	{
		return append(new GoTween(null, seconds, new GoTweenConfig()));
	}

	protected override bool step(float deltaTime)
	{
		for (; index < items.Count; index++, deltaTime = 0f)
		{
			items[index].play();
			if (!items[index].update(deltaTime))
				return false;
		}
		return true;
	}

	internal override bool hasTarget(object target)
	{
		return items.Exists(i => i.hasTarget(target));
	}
}
