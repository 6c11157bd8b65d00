/*
 * Resolves which UIAtlas holds a character's icon, for both normal and deck icons, and builds the
 * matching sprite names. Each table entry pairs an upper character-id bound with an atlas. When
 * asset bundles are available, Start replaces the inspector atlases with ones loaded from bundles.
 * If a bundle asset is missing, the entry keeps its old atlas and a warning is logged.
 */
using UnityEngine;

public class ListIconManager : SingletonMonoBehaviour<ListIconManager> 
{
	[SerializeField] private ATRAS_DATA[] m_NomalIconDATA;
	[SerializeField] private ATRAS_DATA[] m_DeckIconDATA;

	[System.Serializable] private struct ATRAS_DATA
	{
		[SerializeField] public int m_StoredNum;
		[SerializeField] public UIAtlas m_IconAtlas;
	}

	private	string			m_Deck_IconName;
	/// <summary>
	/// While the field is null, every read calls Localization.Get again.
	/// </summary>
	public string M_Deck_IconName{ get{ return m_Deck_IconName ?? Localization.Get( "Deck_IconName" ); } }
	void Awake()
	{

	}
	void Start()
	{
		if( NetworkManager.Instance.Config.IsAvailableAB ) {
			GameObject prefs;
			for(int i = 0; i < m_NomalIconDATA.Length; i++)
			{
				// The asset name is the prefix plus the entry's bound, e.g. bound 100 loads
				// "IconAtlas_100".
				prefs = AssetBundleHelper.Instance.Load<GameObject>( "MainMenuUnitIcon", "IconAtlas_" + m_NomalIconDATA[ i ].m_StoredNum );
				if( prefs != null ) {
					m_NomalIconDATA[ i ].m_IconAtlas = prefs.GetComponent<UIAtlas>();
				} else {
					UnityEngine.Debug.LogWarning( "AssetBundleHelper : IconAtlas_" + m_NomalIconDATA[ i ].m_StoredNum + " is missing" );
				}
			}
			for(int i = 0; i < m_DeckIconDATA.Length; i++)
			{
				prefs = AssetBundleHelper.Instance.Load<GameObject>( "MainMenuDeckChara", "deckcharaAtlas_" + m_DeckIconDATA[ i ].m_StoredNum );
				if( prefs != null ) {
					m_DeckIconDATA[ i ].m_IconAtlas = prefs.GetComponent<UIAtlas>();
				} else {
					UnityEngine.Debug.LogWarning( "AssetBundleHelper : deckcharaAtlas_" + m_DeckIconDATA[ i ].m_StoredNum + " is missing" );
				}
			}
		}
	}

	public UIAtlas GetNormalAtlas( int charaID )
	{
		foreach( ATRAS_DATA val in m_NomalIconDATA )
		{
			// The first entry whose bound is at least charaID wins, so entries must be in
			// ascending order: with bounds 100 and 200, id 150 gets the second atlas and id 250
			// gets none.
			if( val.m_StoredNum >= charaID ) {
				return( val.m_IconAtlas );
			}
		}

		LHDebug.LogError( "-----GetNormalAtlas atlasを追加してください-----" );
		return( null );
	}


	public string GetNormalIconName( CharaMaster.Param param )
	{
		// Drops the directory part of iconTexName and keeps the extension.
		return( System.IO.Path.GetFileName( param.iconTexName ) );
	}

	public UIAtlas GetDeckAtlas( int charaID )
	{
		foreach( ATRAS_DATA val in m_DeckIconDATA )
		{
			if( val.m_StoredNum >= charaID ) {
				return( val.m_IconAtlas );
			}
		}
		
		LHDebug.LogError( "-----GetDeckAtlas atlasを追加してください-----" );
		return( null );
	}

	public string GetDeckIconName( int charaID )
	{
		// Pads the id to at least three digits: 7 gives "<name>_007", 1234 gives "<name>_1234".
		return M_Deck_IconName + string.Format( "_{0:000}", charaID );
	}
}
