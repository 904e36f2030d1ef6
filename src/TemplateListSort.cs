/// <summary>
/// TemplateList 用の比較関数
/// Each returns a negative, zero or positive value; zero means equal, which ChkInside looks for.
/// </summary>
public static class TemplateListSort
{
	public static int SortUint(uint a, uint b)
	{
		return a.CompareTo(b);
	}

	public static int ChkInsideUint(uint a, uint b)
	{
		return a.CompareTo(b);
	}

	public static int ChkInsideLong(long a, long b)
	{
		return a.CompareTo(b);
	}

	public static int ChkInsideString(string a, string b)
	{
		return string.CompareOrdinal(a, b);
	}
}
