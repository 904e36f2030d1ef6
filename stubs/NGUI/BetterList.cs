// Part of the NGUI stand-in: NGUI's growable list with a public buffer and size.
using System;

public class BetterList<T>
{
	/// <summary>
	/// Starts with eight slots; NGUI's buffer is null until the first Add.
	/// </summary>
	public T[] buffer = new T[8];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public int GetLength()
	{
		return size;
	}

	public void Add(T item)
	{
		if (size == buffer.Length)
		{
			Array.Resize(ref buffer, buffer.Length * 2);
		}
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		int i = Array.IndexOf(buffer, item, 0, size);
		if (i < 0)
		{
			return false;
		}
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size)
		{
			return;
		}
		size--;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public void Clear()
	{
		Array.Clear(buffer, 0, size);
		size = 0;
	}
}
