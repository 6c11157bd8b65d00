using UnityEngine;

/// <summary>
/// Deck entry that shows a single Momonga icon.
/// </summary>
public class DeckMomoDeck : UnitDeck
{
	public ListIconMomo m_MomoIcon;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void SetMomonga(int _Momo) {
		// Only forwards the id; the icon does the drawing.
		m_MomoIcon.SetMomongaId(_Momo);
	}
}
