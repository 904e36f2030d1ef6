/*
 * A growable array list with public storage. Add doubles the buffer, to at least 32 slots, and
 * removal shifts later items down. ToArray trims the buffer to the item count and returns it, so
 * the returned array is the list's own storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 可変長配列
/// m_Buffer holds the items in its first m_BufferSize slots; it grows as items are added.
/// </summary>
public class TemplateList<T>
{
	public T[]		m_Buffer = null;		//!< 実体（末尾は未使用のことがある）
	public int		m_BufferSize = 0;		//!< 有効数

	public TemplateList()
	{
	}

	/// <summary>
	/// Copies the array, so the list does not share storage with the caller.
	/// </summary>
	public TemplateList(T[] cArray)
	{
		if (cArray == null)
		{
			return;
		}
		m_Buffer = new T[cArray.Length];
		Array.Copy(cArray, m_Buffer, cArray.Length);
		m_BufferSize = cArray.Length;
	}

	public T this[int nIndex]
	{
		// Indexes m_Buffer directly, so the bounds follow the array length, not m_BufferSize.
		get { return m_Buffer[nIndex]; }
		set { m_Buffer[nIndex] = value; }
	}

	/// <summary>容量確保：中身は保持する</summary>
	public void Alloc(int nSize)
	{
		if (m_Buffer != null && m_Buffer.Length >= nSize)
		{
			return;
		}
		// The new size is never below the item count, so no items are lost.
		T[] cNew = new T[Math.Max(nSize, m_BufferSize)];
		if (m_Buffer != null && m_BufferSize > 0)
		{
			Array.Copy(m_Buffer, cNew, m_BufferSize);
		}
		m_Buffer = cNew;
	}

	public void Add(T cItem)
	{
		if (m_Buffer == null || m_BufferSize == m_Buffer.Length)
		{
			// For example, the first Add allocates 32 slots, and the 33rd grows the buffer to 64.
			Alloc(Math.Max(m_BufferSize * 2, 32));
		}
		m_Buffer[m_BufferSize++] = cItem;
	}

	public bool Remove(T cItem)
	{
		if (m_Buffer == null)
		{
			return false;
		}
		// Finds the first match by default equality, searching only the used slots.
		int nIndex = Array.IndexOf(m_Buffer, cItem, 0, m_BufferSize);
		if (nIndex < 0)
		{
			return false;
		}
		RemoveAt(nIndex);
		return true;
	}

	public void RemoveAt(int nIndex)
	{
		if (m_Buffer == null || nIndex < 0 || nIndex >= m_BufferSize)
		{
			return;
		}
		--m_BufferSize;
		// Shifts later items down one place, then clears the freed last slot.
		Array.Copy(m_Buffer, nIndex + 1, m_Buffer, nIndex, m_BufferSize - nIndex);
		m_Buffer[m_BufferSize] = default(T);
	}

	/// <summary>要素を空にする（領域は残す）</summary>
	public void Clear()
	{
		if (m_Buffer != null)
		{
			Array.Clear(m_Buffer, 0, m_Buffer.Length);
		}
		m_BufferSize = 0;
	}

	/// <summary>領域ごと解放</summary>
	public void Release()
	{
		m_Buffer = null;
		m_BufferSize = 0;
	}

	public int GetLength()
	{
		return m_BufferSize;
	}

	/// <summary>余りを詰めて実体を返す（m_Buffer もその配列になる）</summary>
	public T[] ToArray()
	{
		if (m_Buffer == null)
		{
			m_Buffer = new T[0];
		}
		else if (m_Buffer.Length != m_BufferSize)
		{
			T[] cNew = new T[m_BufferSize];
			Array.Copy(m_Buffer, cNew, m_BufferSize);
			m_Buffer = cNew;
		}
		return m_Buffer;
	}

	/// <summary>比較関数が 0 を返す要素があるか</summary>
	public bool ChkInside(Comparison<T> cCompare, T cValue)
	{
		for (int i = 0; i < m_BufferSize; i++)
		{
			if (cCompare(m_Buffer[i], cValue) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>安定ソート（同値は元の順番を保つ）</summary>
	public void Sort(Comparison<T> cCompare)
	{
		if (m_BufferSize <= 1)
		{
			return;
		}
		// OrderBy is stable, so equal items keep their order; the sorted result is copied back
		// into the used slots.
		T[] cSorted = Enumerable.ToArray(Enumerable.OrderBy(Enumerable.Take(m_Buffer, m_BufferSize), x => x, Comparer<T>.Create(cCompare)));
		Array.Copy(cSorted, m_Buffer, m_BufferSize);
	}

	/// <summary>各要素のソート値を作ってからソート</summary>
	public void Sort(Comparison<T> cCompare, Action<T> cCreateSortValue)
	{
		for (int i = 0; i < m_BufferSize; i++)
		{
			cCreateSortValue(m_Buffer[i]);
		}
		Sort(cCompare);
	}
}
