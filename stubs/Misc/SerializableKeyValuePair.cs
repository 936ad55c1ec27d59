// Stand-in for the SerializableKeyValuePair helper: a key and value pair that Unity can serialize.
using System;

[Serializable]
public class SerializableKeyValuePair<T1, T2>
{
	public T1 Key;
	public T2 Value;
}
