/// <summary>
/// 乱数（シードを共有すれば、どの端末でも同じ並びになる）
/// </summary>
public static class UserRandom
{
	static int m_Seed;
	static System.Random m_Random = new System.Random(0);

	/// <summary>
	/// 設定すると並びを最初からやり直す
	/// </summary>
	public static int seed
	{
		get { return m_Seed; }
		set
		{
			m_Seed = value;
			m_Random = new System.Random(value);
		}
	}

	/// <summary>
	/// 0以上1未満
	/// </summary>
	public static float value
	{
		get { return (float)m_Random.NextDouble(); }
	}

	/// <summary>
	/// min以上max未満
	/// </summary>
	public static int Range(int min, int max)
	{
		return max <= min ? min : m_Random.Next(min, max);
	}

	/// <summary>
	/// min以上max以下
	/// </summary>
	public static float Range(float min, float max)
	{
		return min + (max - min) * (float)m_Random.NextDouble();
	}
}
