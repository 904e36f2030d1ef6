/*
 * Serializable holder of two grid extents and two unsigned random seeds.
 */
using System;

[Serializable]
public class FieldSeed
{
    public int m_CellMaxX;
    public int m_CellMaxZ;
    public uint m_RandSeed;
    public uint m_RandSeed2;
}
