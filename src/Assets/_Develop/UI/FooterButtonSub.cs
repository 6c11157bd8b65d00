/*
 * A MonoBehaviour with empty Awake and Start and no other members.
 */
using UnityEngine;

public class FooterButtonSub : MonoBehaviour
{
	private void Awake ()
	{
	}

	private void Start ()
	{
		
	}
}
