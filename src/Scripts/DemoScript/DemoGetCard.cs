/*
 * Exposes a DeckData reference field and has no behaviour.
 */
using UnityEngine;

public class DemoGetCard : MonoBehaviour {

	public DeckData myDeckData = null;
}
