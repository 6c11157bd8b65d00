/*
 * A property attribute that carries a display name and, in the range overloads, an int or float
 * range. Each constructor sets isRange and shares the name and flag setup through Common.
 */
using UnityEngine;


public sealed class CustomName : PropertyAttribute {
	public bool isRange;
	public string name;
	public bool isShowOriginal;
	public bool  isExpanded;
	public int min_int = 0;
	public int max_int;
	public float min_float = 0.0f;
	public float max_float;

	public CustomName(string name, bool isShowOriginal = true) {
		isRange = false;
		Common(name, isShowOriginal);

	}
	public CustomName(string name, int min, int max, bool isShowOriginal = true) {
		isRange = true;
		Common(name, isShowOriginal);
		min_int = min;
		max_int = max;
	}
	public CustomName(string name, float min, float max, bool isShowOriginal = true) {
		isRange = true;
		Common(name, isShowOriginal);
		min_float = min;
		max_float = max;
	}
	/// <summary>
	/// Also resets isExpanded to false for every constructor.
	/// </summary>
	void  Common(string name, bool isShowOriginal)
	{
		this.name = name;
		this.isShowOriginal = isShowOriginal;
		isExpanded = false;
	}
}
