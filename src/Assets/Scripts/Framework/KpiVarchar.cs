/// <summary>
/// Joins an int array into comma-separated text for sending; for example, {3,7,9} gives "3,7,9" and
/// an empty array gives an empty string.
/// </summary>
public class KpiVarchar
{
	private string text;

	public KpiVarchar(int[] vars)
	{
		Set(vars);
	}

	public void Set(int[] vars)
	{
		text = string.Empty;
		for (int i = 0; i < vars.Length; i++)
		{
			text += (vars[i]) + ",";
		}
		if (text.Length > 0)
		{
			text = text.Substring(0, text.Length - 1);
		}
	}

	public override string ToString()
	{
		return text;
	}
}
