/*
 * Decides whether a card evolution needs a warning and which one, shows its localized text, and
 * switches between a one-button and a two-button layout. SetUnit runs the checks in a fixed order
 * and stops at the first one that fails: level, then deck cost, then favorite materials, then
 * favorite base. WarningNecessary reports whether the last SetUnit found a problem.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMenu_Mix2_Warning : MonoBehaviour
{
    /// <summary>
    /// 警告ステートの種類
    /// </summary>
    enum ERR_STATE
    {
        STATE_NON_ERR = 0x00,   // 警告無し
        STATE_LEVEL_ERR,        // レベル足りないよ・・・
        STATE_COST_ERR,         // デッキコスト足りなくなっちゃうよ・・・
        STETE_FAVO_ERR_1,       // お気に入りに登録されているカードが混じってるよ・・・
        STETE_FAVO_ERR_2,       // お気に入りに登録されているカードがベースだよ・・・
    };

    [SerializeField]
    ERR_STATE m_errState;
    [SerializeField]
    UILabel m_WarningText;

    [SerializeField]
    GameObject m_Buton_One;
    [SerializeField]
    GameObject m_Buton_Twin;


    //***************************************************
    void Awake()
    {
        // Starts with no warning, so WarningNecessary is false before SetUnit runs.
        m_errState = ERR_STATE.STATE_NON_ERR;
    }

    //***************************************************
    void Start()
    {
    }

    //***************************************************
    public void SetUnit( ListIcon2 _BaseUnit, EvolutionMaster.Param _EvolParam, List<CommonDataManager.cls_OneCardData> _UnitList, List<CommonDataManager.cls_OneCardData> _MatList )
    {
        // レベルチェック
        if ( _BaseUnit.M_charaDATA.M_LV < _BaseUnit.M_charaDATA.M_MaxLV )
        {
            // A base card below its max level triggers the level warning, and only the single
            // button is offered.
            m_errState = ERR_STATE.STATE_LEVEL_ERR;
            m_WarningText.text = Localization.Get( "mix2_worning1" );

            ButtonChange_1();
            return;
        }


        // 進化前と進化後のコストを取得
        List<CharaMaster.Param> pDictionary = DataLoader.GetMasterData<CharaMaster>().sheets[ 0x00 ].list;
        // Both lookups index sheet 0 by id, so master ids must match list positions.
        CharaMaster.Param _MatParam = pDictionary[ _EvolParam.baseId ];
        CharaMaster.Param _AfterParam = pDictionary[ _EvolParam.afterId ];

        // デッキコスト警告
        for( int _DeckNum = 0; _DeckNum < CommonDataManager.M_OWNED_5DECK_MAX; ++_DeckNum )
        {
            // Checks each owned deck that contains the base card, recomputing its total cost with
            // the evolved card's cost in place of the base card's.
            foreach( string _pNo in SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards( _DeckNum ) )
            {
                if( _pNo == _BaseUnit.M_UsedNo )
                {
                    int _TotalCost = SingletonMonoBehaviour<CommonDataManager>.Instance.GetDeckTotal_Cost( _DeckNum );
                    // E.g. a total of 50, base cost 5 and evolved cost 8 give 53, which warns if
                    // the max cost is 52.
                    _TotalCost = _TotalCost - _MatParam.cost + _AfterParam.cost;

                    UnityEngine.Debug.Log( "_TotalCost:" + _TotalCost + " > M_MaxCost:" + SingletonMonoBehaviour<CommonDataManager>.Instance.M_MaxCost );

                    if( _TotalCost > SingletonMonoBehaviour<CommonDataManager>.Instance.M_MaxCost )
                    {
                        m_errState = ERR_STATE.STATE_COST_ERR;
                        // Deck numbers are shown 1-based.
                        m_WarningText.text = string.Format( Localization.Get( "mix2_worning2" ), ( _DeckNum + 0x01 ).ToString() );


                        ButtonChange_1();
                        return;
                    }
                    // Once the base card is found in a deck, the rest of that deck is skipped and
                    // the next deck is checked.
                    break;
                }
            }
        }

        // お気に入り警告
        foreach( CommonDataManager.cls_OneCardData _Icon in _MatList )
        {
            // Empty material slots are skipped.
            if( _Icon == null )
                continue;


            if( _Icon.m_FavoriteCheck == true )
            {
                m_errState = ERR_STATE.STETE_FAVO_ERR_1;
                m_WarningText.text = Localization.Get( "mix2_worning3" );

                ButtonChange_1();
                return;
            }
        }


        // ベースカード
        if( _BaseUnit.FavoriteCheck == true )
        {
            // A favorite base card is the only case that shows the two-button layout.
            m_errState = ERR_STATE.STETE_FAVO_ERR_2;
            m_WarningText.text = Localization.Get( "mix2_worning4" );

            ButtonChange_2();
            return;
        }

        // Passing every check clears the state but leaves the text and buttons as they were.
        m_errState = ERR_STATE.STATE_NON_ERR;
    }

    public bool WarningNecessary()
    {
        return ( m_errState == ERR_STATE.STATE_NON_ERR ) ? false : true;
    }


    /// <summary>
    /// The two layouts are exclusive: each method turns one on and the other off.
    /// </summary>
    public void ButtonChange_1()
    {
        m_Buton_One.gameObject.SetActive( true );
        m_Buton_Twin.gameObject.SetActive( false );
    }

    public void ButtonChange_2()
    {
        m_Buton_One.gameObject.SetActive( false );
        m_Buton_Twin.gameObject.SetActive( true );
    }
}
