using System.Collections.Generic;

// A weighted draw of int values. Without replacement a rolled value is used up until reset();
// use() takes a value out by hand.
public class RandomSet
{
	public bool replacement = false;

	private readonly List<KeyValuePair<int, int>> entries = new List<KeyValuePair<int, int>>();
	private readonly List<KeyValuePair<int, int>> pool = new List<KeyValuePair<int, int>>();

	// A whole number from min to max, both included.
	public static int singleInRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public void add(int value, int weight = 1)
	{
		entries.Add(new KeyValuePair<int, int>(value, weight));
		pool.Add(new KeyValuePair<int, int>(value, weight));
	}

	public void addIntRange(int min, int max)
	{
		for (int value = min; value <= max; value++)
		{
			add(value);
		}
	}

	// The values that can still be rolled.
	public int count()
	{
		return pool.FindAll(entry => entry.Value > 0).Count;
	}

	// A value drawn by weight, or -1 when none is left; once all are used up, refill starts over from the full set.
	public int roll(bool refill = true)
	{
		if (count() == 0 && refill)
		{
			reset();
		}
		int total = 0;
		foreach (KeyValuePair<int, int> entry in pool)
		{
			total += entry.Value > 0 ? entry.Value : 0;
		}
		if (total <= 0)
		{
			return -1;
		}
		int pick = UnityEngine.Random.Range(0, total);
		for (int i = 0; ; i++)
		{
			if (pool[i].Value <= 0 || (pick -= pool[i].Value) >= 0)
			{
				continue;
			}
			int value = pool[i].Key;
			if (!replacement)
			{
				pool.RemoveAt(i);
			}
			return value;
		}
	}

	public void use(int value)
	{
		int index = pool.FindIndex(entry => entry.Key == value);
		if (index >= 0)
		{
			pool.RemoveAt(index);
		}
	}

	public void reset()
	{
		pool.Clear();
		pool.AddRange(entries);
	}

	public void clear()
	{
		entries.Clear();
		pool.Clear();
	}
}
