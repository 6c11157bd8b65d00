/*
 * Adds nothing of its own; both lifecycle methods only call the base.
 */
using UnityEngine;

public class UnitList_mix1_base : SubMenu_DECK1_UnitList {

	protected override void Awake()	{
		base.Awake();
	}
	
	protected override void Start ()	{
		base.Start ();
	}
}
