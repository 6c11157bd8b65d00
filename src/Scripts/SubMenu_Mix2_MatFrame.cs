/*
 * Builds the evolution material panel from one EvolutionMaster row. Awake creates five material
 * slots under a grid. SetUnit fills the base unit icon, the evolved unit's illustration and icon,
 * and one slot per material id. Each used slot shows how many owned cards share its id. The
 * private Mix2_ErrCheck then marks the slot as missing, in a deck or favorite, and SetUnit returns
 * true if any slot has such a problem. The public Mix2_ErrCheck repeats that check for one icon
 * against the card list copied by the last SetUnit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SubMenu_Mix2_MatFrame : MonoBehaviour
{
    /// <summary>
    /// Equals the five matId columns; slot i pairs with matId_(i+1).
    /// </summary>
    private const int MIX_MAX = 5; //最大数

    [SerializeField]
    private UI2DSprite m_EvolCharaSprite;
    [SerializeField]
    private ListIcon2      m_EvolCharaIcon;
    [SerializeField]
    private Color     m_charaColor_1;
    [SerializeField]
    private Color     m_charaColor_2;
    [SerializeField]
    private ListIcon2 m_UnitIcon_Base;//ベースユニット

    [SerializeField]
    private UIGrid m_MatIconGrid;//素材
    [SerializeField]
    private GameObject m_MatIconPrefab;
    /// <summary>
    /// Awake appends the created slots here, and SetUnit indexes them 0 to 4 in the same order as
    /// the material ids.
    /// </summary>
    [SerializeField]
    private List<ListIcon2> m_UnitIconS_Mat;

    [SerializeField]
    private List<CommonDataManager.cls_OneCardData> m_cardDataList;

    #region MonoBehaviourメソッド
    // Use this for initialization
    void Awake()
    {
        // 素材選択枠のPrefab化
        for ( int i = 0; i < MIX_MAX; i++ )
        {
            // Each prefab instance becomes a child of the grid and is switched on so Reposition
            // can lay it out.
            GameObject hPiece = NGUITools.AddChild(m_MatIconGrid.gameObject, m_MatIconPrefab);
            hPiece.SetActive(true);
            m_UnitIconS_Mat.Add(hPiece.GetComponent<ListIcon2>());
        }
        m_MatIconGrid.Reposition();
    }

    void Start()
    {

    }

    void OnEnable()
    {
        // The grid is laid out again each time the panel is enabled.
        m_MatIconGrid.Reposition();
    }
    #endregion //MonoBehaviourメソッド

    #region パブリックメソッド
    /// <summary>
    /// 各種設定
    /// </summary>
    public bool SetUnit(ListIcon2 _BaseUnit, EvolutionMaster.Param _EvolParam, List<CommonDataManager.cls_OneCardData> _UnitList, List<CommonDataManager.cls_OneCardData> _MatList )
    {
        // A new list holding the same card objects is kept, so the public Mix2_ErrCheck can search
        // it later.
        m_cardDataList = new List<CommonDataManager.cls_OneCardData>(_UnitList);
        // ベース
        m_UnitIcon_Base.Info_OFF();
        m_UnitIcon_Base.SetCharaParam_Card(0, _BaseUnit.M_charaDATA, _BaseUnit.M_UsedNo);
        m_UnitIcon_Base.setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);


        // afterId must match a row in CharaMaster's first sheet; Find returns null otherwise, and
        // _param is used without a check below.
        int _evol = _EvolParam.afterId;
        // 進化後ユニットを探して
        CharaMaster.Param _param = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find( n => n.id == _evol);

        // 進化後ユニット
        Sprite _sprite = null;
        // AssetBundle利用設定の場合は利用する
        if ( NetworkManager.Instance.Config.IsAvailableAB)
        {
            // With asset bundles enabled the illustration comes from the bundle helper, otherwise
            // from ResourceManager, both keyed by unitTexName.
            _sprite = AssetBundleHelper.Instance.LoadCommonUnitIllust<Sprite> ( _param.unitTexName);
        }
        else
        {
            _sprite = ResourceManager.LoadSprite ( _param.unitTexName);
        }

        Debug.Log("_param.unitTexName " + _param.unitTexName);

        m_EvolCharaSprite.nextSprite = _sprite;
        // The sprite is sized to its texture's full pixel width and height.
        m_EvolCharaSprite.SetDimensions(_sprite.texture.width, _sprite.texture.height);

        CommonDataManager.cls_OneCardData _List;
        // A unit already in the collection is tinted m_charaColor_1 and shown with its own id;
        // otherwise it is tinted m_charaColor_2 and shown with card id 0.
        if ( CommonDataManager.Instance.m_SystemData.GetZukanFlag( _evol ) == true )
        {
            m_EvolCharaSprite.color = m_charaColor_1;
            _List = new CommonDataManager.cls_OneCardData( _evol, 1, 0, 0, 0, 0, 1);
            
        }else{
            m_EvolCharaSprite.color = m_charaColor_2;
            _List = new CommonDataManager.cls_OneCardData(0, 1, 0, 0, 0, 0, 1);
        }
        m_EvolCharaIcon.SetCharaParam_Card( 0, _List, "0");

        // Order matters: index i here selects slot i and _MatList[i] below.
        List<int> _Mat_IdList = new List<int>() { 
            _EvolParam.matId_1,_EvolParam.matId_2,_EvolParam.matId_3,_EvolParam.matId_4,_EvolParam.matId_5
        };

        for ( int i = 0; i < _Mat_IdList.Count; i++ )
        {
            // 0なら素材に存在しないようにする
            if ( _Mat_IdList[i] == 0 )
            {
               // An id of 0 means the slot has no material, so its icon is hidden.
               m_UnitIconS_Mat[i].gameObject.SetActive(false);
            }
            // それ以外は所持数取得
            else
            {
                m_UnitIconS_Mat[i].gameObject.SetActive(true);
                // Counts owned cards with this master id, so three copies show 3. Count runs
                // immediately, so the captured i still holds this iteration's value.
                int poccession = m_cardDataList.Count( n => n.m_CardMaster_ID == _Mat_IdList[i] );
                m_UnitIconS_Mat[i].setDrawpossession( poccession);
            }
        }

        // 検査する
        bool _return = false;
        // _MatList needs at least five entries; a null entry means no card was chosen for that
        // slot.
        for( int i = 0; i < _Mat_IdList.Count; i++ )
        {
            // Every slot is checked even after a problem turns up, so each slot gets its own
            // status display.
            if( Mix2_ErrCheck( _MatList[i], _Mat_IdList[i], m_UnitIconS_Mat[i] ) )
            {
                _return = true;
            }
            // NEWを非表示に
            m_UnitIconS_Mat[i].NEW_Off();
            
        }
        return _return;
    }

    /// <summary>
    /// Finds the slot whose M_UsedNo equals the icon's character data M_UsedNo, then the owned card
    /// with the icon's own M_UsedNo. If either is missing it returns without changing anything.
    /// </summary>
    public void Mix2_ErrCheck(ListIcon2 _StetasIcon)
    {
        // 同じユニットを探して
        var _compUnit = this.m_UnitIconS_Mat.Find( n => n.M_UsedNo == _StetasIcon.M_charaDATA.M_UsedNo );
        if( _compUnit == null )
            return;

        // 本体のデータがあるか
        var _compCharaData  = this.m_cardDataList.Find( n => n.M_UsedNo == _StetasIcon.M_UsedNo );
        if( _compCharaData == null )
            return;

        // Rechecks with the slot's own master id; the result is discarded and only the slot's
        // display changes.
        Mix2_ErrCheck(_compCharaData, _compUnit.M_charaDATA.m_CardMaster_ID, _compUnit);
    }

    /// <summary>
    /// 進化判定　データ構造上ちょっと不可解 実際に有効なのは_MatId及び_UnitIconS_MatのみでOK
    /// </summary>
    private bool Mix2_ErrCheck( CommonDataManager.cls_OneCardData _UnitList, int _MatId, ListIcon2 _UnitIconS_Mat)
    {
        // マテリアル判定なら何もしない
        if( _MatId == 0 )
        {
            // An empty slot clears its info and is not counted as a problem.
            _UnitIconS_Mat.InfoViewNon();
            return false;
        }


        // 進化前ユニットの検査
        // CardMasterId から CardDataを探して
        var _CardData = _UnitList;
        // データがないなら図鑑情報から取得して表示を再設定
        if( _CardData == null )
        {
            // With no card chosen, a display-only card is built from the material id. Both
            // branches return true whether GetZukanFlag is set or not.
            var _temp = new CommonDataManager.cls_OneCardData(_MatId, 1, 0, 0, 0, 0, 1);
            // もし図鑑に乗ってたら
            if ( CommonDataManager.Instance.GetZukanFlag(_MatId ) == true )
            {
                _UnitIconS_Mat.SetCharaParam_Card( 0, _temp, "0");
                _UnitIconS_Mat.InfoViewNON_TEXT_2();
                Debug.Log("発見済");
            }
            // 無いなら仕方ないので未発見という表示
            else
            {
                _UnitIconS_Mat.InfoViewUnknown( _temp);
                Debug.Log("未発見");
            }
            
            return true;
        }

        // UseNo付きでセット
        _UnitIconS_Mat.SetCharaParam_Card( 0, _CardData,_CardData.M_UsedNo );

        // デッキ使用状態 
        List<string> _UnitNo_List = CommonDataManager.Instance.GetAllDeckSetUnitNoList();
        // The deck check runs before the favorite check, so a card that is both in a deck and a
        // favorite shows the deck state.
        foreach( string _UnitNo in _UnitNo_List )
        {
            // デッキに使われてるユニットならアウト！！
            if(_CardData.M_UsedNo == _UnitNo)
            {
                _UnitIconS_Mat.InfoViewUsedNow();
                Debug.Log("デッキ選択中");
                return true;
            }
        }
        
        // お気に入り
        if(_CardData.m_FavoriteCheck == true)
        {
            _UnitIconS_Mat.InfoViewFavorite();
            Debug.Log("お気に入り中");
            return true;
        }
        
        // 問題無ければ非表示
        _UnitIconS_Mat.Info_OFF();
        Debug.Log("問題なし");

        // Reaching here means the slot passed every check, so SetUnit counts no problem for it.
        return false;
    }
    #endregion //パブリックメソッド
}
