using UnityEngine;

/// <summary>
/// Holds a DeckData reference set in the Inspector.
/// </summary>
public class DemoCreateEffect : MonoBehaviour {

	public DeckData deckData = null;

	// Use this for initialization
	void Start () {
	}

}
