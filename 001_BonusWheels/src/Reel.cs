/*
 * Animates one reel as a state machine driven by Update. Spin starts a sine bounce (WIND_UP), then
 * constant-speed travel (MOTION_BLUR) until spinFinishTime, which SpinLonger may extend. BeginStop
 * then queues the machine's result and eases into it (WIND_DOWN); Nudge eases by a fixed number of
 * steps. Move tracks a fractional offset and shifts the SymbolStrip once per whole symbol passed,
 * taking new symbols from the landing queue. Land snaps the reel to the result and reports to
 * ReelsManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reel : MonoBehaviour
{
	public enum ReelState
	{
		STOPPED,
		WIND_UP,
		MOTION_BLUR,
		WIND_DOWN,
		NUDGING
	}

	// The symbols of one reel from top to bottom: index 0 is the row above the window, the last one the row below it.
	public class SymbolStrip
	{
		readonly ReelSymbol[] symbols;
		readonly float spacing;

		public SymbolStrip(ReelSymbol[] symbols, float spacing)
		{
			this.symbols = symbols;
			this.spacing = spacing;
		}

		public int Length
		{
			get { return symbols.Length; }
		}

		public ReelSymbol GetSymbolByIndex(int index)
		{
			return symbols[index];
		}

		public void SwapSymbol(int row, string symbol, bool animated)
		{
			// A row maps to strip index row + 1, because index 0 is the hidden row above the
			// window.
			ReelSymbol reelSymbol = symbols[row + 1];
			reelSymbol.SetSymbol(symbol);
			if (animated)
			{
				reelSymbol.transform.localScale = Vector3.one * 1.25f;
				TweenScale.Begin(reelSymbol.gameObject, 0.3f, Vector3.one);
			}
		}

		public void Fill(SlotMachine machine, int reel)
		{
			for (int i = 0; i < symbols.Length; i++)
			{
				// Index i shows row i - 1, so with 3 rows the 5 symbols ask the machine for rows
				// -1 to 3.
				symbols[i].SetSymbol(machine.GetSymbol(reel, i - 1));
			}
			SetOffset(0f);
			ShowEdges(false);
		}

		// Every symbol takes the one behind it in the spin direction (1 moves down); the new one enters at the far end.
		public void Shift(int direction, string incoming)
		{
			int last = symbols.Length - 1;
			if (direction > 0)
			{
				for (int i = last; i > 0; i--)
				{
					symbols[i].SetSymbol(symbols[i - 1].sprite.spriteName);
				}
				symbols[0].SetSymbol(incoming);
			}
			else
			{
				for (int i = 0; i < last; i++)
				{
					symbols[i].SetSymbol(symbols[i + 1].sprite.spriteName);
				}
				symbols[last].SetSymbol(incoming);
			}
		}

		// Offset in symbols, positive downwards.
		public void SetOffset(float offset)
		{
			for (int i = 0; i < symbols.Length; i++)
			{
				// Symbols are centred on the reel. With 5 symbols and spacing 100, index 0 sits at
				// y = 200 and index 4 at y = -200; an offset of 0.5 lowers all of them by 50.
				symbols[i].transform.localPosition = new Vector3(0f, ((symbols.Length - 1) / 2f - i - offset) * spacing, 0f);
			}
		}

		// The rows outside the window only show while the strip moves past it; at rest the panel's clip hides them.
		public void ShowEdges(bool show)
		{
			symbols[0].gameObject.SetActive(show);
			symbols[symbols.Length - 1].gameObject.SetActive(show);
		}
	}

	const float spinLongerTime = 1.5f;

	[HideInInspector]
	public int reelNumber;
	[HideInInspector]
	public float spinFinishTime;
	[HideInInspector]
	public int spinLongerRow = -1;

	SymbolStrip strip;
	ReelState state = ReelState.STOPPED;
	int direction = 1;
	bool quickStop;
	float speed;
	float timer;
	float offset;
	float distance;
	float duration;
	float travelled;
	int passed;
	readonly Queue<string> landing = new Queue<string>();

	ReelsManager Manager
	{
		get { return MonoSingleton<ReelsManager>.Instance; }
	}

	SlotMachine Machine
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine; }
	}

	ReelAnimationConfiguration Config
	{
		get { return Manager.AnimConfig; }
	}

	public void Init()
	{
		// Two extra symbols, one above and one below the visible rows.
		ReelSymbol[] symbols = new ReelSymbol[Machine.numberOfRows + 2];
		for (int i = 0; i < symbols.Length; i++)
		{
			symbols[i] = NGUITools.AddChild(gameObject, Manager.reelSymbolPrefab.gameObject).GetComponent<ReelSymbol>();
			symbols[i].name = "row" + (i - 1);
		}
		strip = new SymbolStrip(symbols, LevelManager.CurrentLevel.symbolSpacing);
		strip.Fill(Machine, reelNumber);
	}

	public SymbolStrip GetSymbolStrip()
	{
		return strip;
	}

	public ReelSymbol GetSymbolObject(int row)
	{
		return strip.GetSymbolByIndex(row + 1);
	}

	public Vector3 GetAnchorPoint(UIAnchor.Side side)
	{
		return transform.position;
	}

	public ReelState GetReelState()
	{
		return state;
	}

	public void SetSpinDirection(int spinDirection)
	{
		direction = spinDirection < 0 ? -1 : 1;
	}

	public void UpdateNextSymbolStripSprites()
	{
		strip.Fill(Machine, reelNumber);
	}

	public void Spin()
	{
		state = ReelState.WIND_UP;
		timer = 0f;
		quickStop = false;
		passed = 0;
		// Speed is in symbols per second, because Move advances offset in symbols; for example,
		// spinSpeed 2 on a 5-symbol strip gives 10 per second.
		speed = (Config.spinSpeed + Random.Range(0f, Config.spinSpeedRandomize)) * strip.Length;
		strip.ShowEdges(true);
		Manager.ReelChangedSpinningState(true);
	}

	public void Stop()
	{
		// Only a winding-up or spinning reel can be hurried; calling Stop in any other state does
		// nothing.
		if (state != ReelState.WIND_UP && state != ReelState.MOTION_BLUR)
		{
			return;
		}
		quickStop = true;
		float stagger = Manager.spinStyle == ReelsManager.SpinStyle.Staggered ? Config.staggerTime * reelNumber : 0f;
		// Min means a stop can only be brought earlier. In staggered style, reels still land in
		// reelNumber order, staggerTime apart.
		spinFinishTime = Mathf.Min(spinFinishTime, Time.time + stagger);
	}

	// Positive steps move the window down the reel strip, so the symbols slide up.
	public void Nudge(int steps)
	{
		int count = steps < 0 ? -steps : steps;
		direction = steps > 0 ? -1 : 1;
		landing.Clear();
		for (int j = 1; j <= count; j++)
		{
			// Queues the rows that enter at the far end. With 3 rows and 2 steps forward
			// (direction -1), rows 2 and 3 enter at the bottom; going back (direction 1), rows 0
			// and then -1 enter at the top.
			landing.Enqueue(Machine.GetSymbol(reelNumber, direction < 0 ? Machine.numberOfRows - count + j : count - j - 1));
		}
		state = ReelState.NUDGING;
		BeginMove(count, Config.nudgeTime * count);
		strip.ShowEdges(true);
		Manager.ReelChangedSpinningState(true);
	}

	void Update()
	{
		if (state == ReelState.STOPPED)
		{
			return;
		}
		timer += Time.deltaTime;
		if (state == ReelState.WIND_UP)
		{
			float t = Mathf.Clamp01(timer / Config.windUpTime);
			// The strip pulls against the spin direction by up to windUpAmt symbols and returns,
			// as the sine goes 0 → 1 → 0 over windUpTime.
			strip.SetOffset(-direction * Config.windUpAmt * Mathf.Sin(t * (float)System.Math.PI));
			if (t >= 1f)
			{
				state = ReelState.MOTION_BLUR;
				Manager.OnReelsFinishedWindUp();
			}
		}
		else if (state == ReelState.MOTION_BLUR)
		{
			Move(speed * Time.deltaTime);
			if (Time.time >= spinFinishTime && !SpinLonger())
			{
				BeginStop();
			}
		}
		else
		{
			// Eases out: the position is distance × (1 - (1 - t)²), and subtracting travelled
			// gives this frame's step, so t = 0.5 has covered 75%. A duration of 0 lands at once.
			float t = duration > 0f ? Mathf.Clamp01(timer / duration) : 1f;
			Move(distance * (1f - (1f - t) * (1f - t)) - travelled);
			if (t >= 1f)
			{
				Land();
			}
		}
	}

	bool SpinLonger()
	{
		SlotMachine.ReelSpinEffect effect = Machine.reelSpinEffects[reelNumber];
		// The spin is extended at most once, since spinLongerRow >= 0 marks it as taken, and never
		// after a quick stop or for a reel without one of the three anticipate effects.
		if (quickStop || spinLongerRow >= 0 || (effect != SlotMachine.ReelSpinEffect.ANTICIPATE_WHEN_REACHED &&
			effect != SlotMachine.ReelSpinEffect.ANTICIPATE_LINKED && effect != SlotMachine.ReelSpinEffect.ANTICIPATE_ON_SPIN))
		{
			return false;
		}
		spinLongerRow = 0;
		// spinLongerRow becomes the first excited row, or the last row if none is excited.
		while (spinLongerRow < Machine.numberOfRows - 1 && !Machine.excitedSymbols[reelNumber, spinLongerRow])
		{
			spinLongerRow++;
		}
		spinFinishTime = Time.time + spinLongerTime;
		MonoSingleton<SlotsSounds>.Instance.reels.PlaySpinLongerLoop();
		return true;
	}

	// The result enters the window last, so that after one strip length every row shows the machine's symbol.
	void BeginStop()
	{
		state = ReelState.WIND_DOWN;
		landing.Clear();
		int count = strip.Length;
		for (int j = 1; j <= count; j++)
		{
			// With 3 rows and direction 1, rows 3, 2, 1, 0, -1 enter at the top one by one, so
			// after 5 shifts index i holds row i - 1. Direction -1 feeds rows -1 to 3 in from the
			// bottom.
			landing.Enqueue(Machine.GetSymbol(reelNumber, direction > 0 ? count - j - 1 : j - 2));
		}
		// Subtracting the current fraction makes the total offset end on a whole number, so
		// exactly strip.Length shifts use up the queue. A quick stop halves the slowdown time.
		BeginMove(count - offset, quickStop ? Config.decelerationTime / 2f : Config.decelerationTime);
		Manager.OnReelsStopping();
	}

	void BeginMove(float symbols, float time)
	{
		distance = symbols;
		duration = time;
		travelled = 0f;
		timer = 0f;
	}

	void Move(float delta)
	{
		travelled += delta;
		offset += delta;
		// Each whole symbol passed shifts the strip once. The landing queue supplies symbols
		// first; after that the machine is asked for rows further beyond the edge, one more per
		// pass.
		while (offset >= 1f)
		{
			offset -= 1f;
			passed++;
			string incoming = landing.Count > 0 ? landing.Dequeue()
				: Machine.GetSymbol(reelNumber, direction > 0 ? -1 - passed : Machine.numberOfRows + passed);
			strip.Shift(direction, incoming);
		}
		// The remaining fraction positions the strip, signed by the spin direction.
		strip.SetOffset(direction * offset);
	}

	void Land()
	{
		// Only a stop after a spin plays a stop sound and checks for expanding rows; a nudge only
		// reports that spinning has ended.
		bool stopped = state == ReelState.WIND_DOWN;
		state = ReelState.STOPPED;
		offset = 0f;
		landing.Clear();
		// Refilling from the machine guarantees the final symbols match the result, whatever the
		// animation showed.
		strip.Fill(Machine, reelNumber);
		if (stopped)
		{
			bool excited = false;
			for (int row = 0; row < Machine.numberOfRows; row++)
			{
				// If any row on this reel is excited, the scatter stop sound plays instead of the
				// normal one.
				excited |= Machine.excitedSymbols[reelNumber, row];
			}
			SlotsSounds sounds = MonoSingleton<SlotsSounds>.Instance;
			(excited ? sounds.reels.scatterStop : sounds.reels.stop).PlayNext("UI", reelNumber);
			Manager.CheckExpandingRow(reelNumber);
		}
		Manager.ReelChangedSpinningState(false);
	}
}
