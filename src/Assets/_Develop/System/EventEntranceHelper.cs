/*
 * One entry in an event list. setData stores the area record, the mode and the tap callback, then
 * shows the clear and new markers, loads the banner and writes the remaining-time label. The new
 * marker comes from scanning the shared stage data for stages of this area, solo or multi by mode.
 * The time left starts from the record's end time string and may be replaced by a guerrilla window
 * from a master table or by the end of today.
 */
using UnityEngine;
using System.Collections;

/*イベント用のヘルパー**/
public class EventListItem : MonoBehaviour
{
	public delegate void PushItemDel( int i, NwDataDungeonEventArea data );

	private PushItemDel	m_push_del		= null;

	[SerializeField]
	private UISprite			m_BG			= null;
	[SerializeField]
	private UILabel				m_NewLabel		= null;
	[SerializeField]
	private UILabel				m_ClearLabel	= null;
	[SerializeField]
	private UILabel				m_LimitTime		= null;
	[SerializeField]
	private GameObject			m_DisablePanel	= null;
	[SerializeField]
	private UI2DSprite			m_Banner		= null;

	private NwDataDungeonEventArea	m_data			= null;
	private ListMode			m_Mode			= ListMode.Solo;

	[SerializeField]
	private UILabel				m_StageName	= null;

	public int Index {
		get; private set;
	}

	/// <summary>
	/// Touchable exactly when the disable overlay is hidden; setting it toggles that overlay.
	/// </summary>
	public bool IsTouch {
		get { return !m_DisablePanel.activeSelf; }
		set { m_DisablePanel.SetActive( !value ); }
	}

	public string EventName
	{
		get;
		private set;
	}

	public enum ListMode
	{
		Solo,
		Multi,
	}

	private void Awake()
	{

	}
	private void Start()
	{
	}

	/// <summary>
	/// Must run before pushItem or setName, since both read m_data.
	/// </summary>
	public void setData( int i, NwDataDungeonEventArea data, ListMode mode = ListMode.Solo, PushItemDel del = null ) {

		m_data		= data;
		m_Mode		= mode;
		m_push_del	= del;
		Index		= i;

		m_ClearLabel.gameObject.SetActive(m_data._01 != 0);	//全部クリア

		// Mode value 0 is Solo, so Solo checks event stages and Multi checks multi stages.
		if ( (int)mode == 0 ) {
			m_NewLabel.gameObject.SetActive( isSingleEventNewChk() );
		} else {
			m_NewLabel.gameObject.SetActive( isMultiEventNewChk() );
		}

		setBanner();
		setEventInfo();
	}
	private void setEventInfo() {

		// Picks the largest nonzero unit and rounds up by the next one; e.g. 2 days 3 hours shows
		// 3 in days, and 45 minutes 10 seconds shows 46 in minutes.
		System.TimeSpan	ts		= getEventDate();

		if ( ts.TotalSeconds >= 0 ) {

			m_LimitTime.color	= new Color( 1.0f, 1.0f, 1.0f );

			if ( ts.Days > 0 ) {
				m_LimitTime.text	= "あと" + roundDate( ts.Days, ts.Hours ) + Localization.Get("Present_Receive_Limit_D");
			}else if ( ts.Hours > 0 ){
				m_LimitTime.text	= "あと" + roundDate( ts.Hours, ts.Minutes ) + Localization.Get("Present_Receive_Limit_H");
			}else{
				m_LimitTime.text	= "あと" + roundDate( ts.Minutes, ts.Seconds ) + Localization.Get("Present_Receive_Limit_M");
			}
		} else {

			// Once the end time has passed, the label turns red and shows zero minutes.
			m_LimitTime.color	= new Color( 1.0f, 0.0f, 0.0f );
			m_LimitTime.text	= "あと0分";
		}
	}

	private System.TimeSpan getEventDate() {

		// The baseline is the record's end time string minus the local clock; DateTime.Parse
		// throws on text it cannot read.
		System.TimeSpan	ts		= System.DateTime.Parse( m_data._13 ) - System.DateTime.Now;

		if ( 0 != m_data._14 ) {					// ゲリラ開催時間は日またぎがあったりなかったりするので、RMマスター参照

			GuerrillaTimeMaster	masterData		= DataLoader.GetMasterData<GuerrillaTimeMaster>();
			// _14 is one-based here, so row _14-1 of the master table is used.
			var	gtimes	= masterData.table[m_data._14-1].data;

			System.DateTime	dTime	= System.DateTime.Now;

			// Takes the first window whose start has passed and whose end has not; if no window
			// holds the current time, the baseline stays.
			for ( int i=0; i<gtimes.Count; ++i ) {

				if ( System.DateTime.Parse(gtimes[i].startTime) - dTime < System.TimeSpan.Zero ) {			// スタート時間と現在時間を計算して、負の値
					
					if ( System.DateTime.Parse(gtimes[i].endTime)-dTime > System.TimeSpan.Zero ) {			// エンド時間と現在時間を計算して、正の値
						ts	= System.DateTime.Parse(gtimes[i].endTime)-dTime;
						break;
					}
				}
			}

		} 

		// Checked after the guerrilla branch, so a nonzero _08 overrides any window found above.
		if ( 0 != m_data._08 ) {					// 1日クエストはサーバーから送られてくる（多分EventMstを参照）
			ts	= convertOneDayEventDate() - System.DateTime.Now;
		}

		return ts;
	}

	private System.DateTime convertOneDayEventDate() {
		System.DateTime	ct		= System.DateTime.Now;
		// Builds today's date at 23:59:59 as a string and parses it, giving the last second of the
		// current day.
		return System.DateTime.Parse( string.Format("{0}-{1}-{2} 23:59:59", ct.Year, ct.Month, ct.Day ));
	}

	// ２桁とれないので繰り上げを行う
	private int roundDate( int main, int sub ){
		
		// Any remainder in the smaller unit counts as one more of the larger unit; e.g. (1, 0)
		// stays 1 and (1, 5) becomes 2.
		if ( sub > 0 ){
			main++;
		}
		
		return main;
	}

	private void setBanner()
	{
		// The banner name is the mode prefix plus the area id _00, loaded from an asset bundle
		// when one is available and from resources otherwise.
		string suffix	= ((int)m_Mode == (int)ListMode.Solo) ? "EventBannerSolo_" : "EventBannerMulti_";
		Sprite	sp		= null;

		if ( SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB )
		{
			sp				= SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>( "MainMenuEventBanner", string.Format( "{0}", (suffix + m_data._00.ToString())) );
		}
		else
		{
			sp				= ResourceManager.LoadSprite( string.Format( "EventBanner/{0}", (suffix + m_data._00.ToString())) );
		}


		if ( null != sp )
		{
			m_Banner.nextSprite	= sp;
			StartCoroutine( _setBanner());
		}
		else{
			// When this area's banner is missing, the first solo banner is used instead.
			if ( SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB )
			{
				m_Banner.nextSprite	= SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<Sprite>( "MainMenuEventBanner", "EventBannerSolo_1" );
			}
			else
			{
				m_Banner.nextSprite	= ResourceManager.LoadSprite( "EventBanner/EventBannerSolo_1" );
			}
			StartCoroutine( _setBanner());
		}
	}

	// 新規クエストがあるかどうかチェック
	private bool isSingleEventNewChk() {

		NwDataDungeonEventStage[]	evAreaDataAry	= SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_DATA;
		System.Collections.Generic.List<NwDataDungeonEventStage>	evAreaList	= new System.Collections.Generic.List<NwDataDungeonEventStage>();

		// Collects stages whose _01 matches this area's _00, then reports new if any of them has
		// _06 equal to 1; an area with no stages is not new.
		for ( int i=0; i<evAreaDataAry.Length; ++i ) {
			if ( evAreaDataAry[i]._01 == m_data._00 ) {
				evAreaList.Add( evAreaDataAry[i] );
			}
		}

		for ( int i=0; i<evAreaList.Count; ++i ) {
			if ( evAreaList[i]._06 == 1 ) {			// 1が新規
				return true;
			}
		}

		return false;
	}

	// 新規クエストがあるかどうかチェック
	private bool isMultiEventNewChk() {

		NwDataMultiStageInfo[]	multiEvDataAry	= SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA;
		System.Collections.Generic.List<NwDataMultiStageInfo>	multiEvList	= new System.Collections.Generic.List<NwDataMultiStageInfo>();

		// Same scan as isSingleEventNewChk, over the multi stage data.
		for ( int i=0; i<multiEvDataAry.Length; ++i ) {
			if ( multiEvDataAry[i]._01 == m_data._00 ) {
				multiEvList.Add( multiEvDataAry[i] );
			}
		}

		for ( int i=0; i<multiEvList.Count; ++i ) {
			if ( multiEvList[i]._06 == 1 ) {			// 1が新規
				return true;
			}
		}

		return false;
	}

	private IEnumerator _setBanner()
	{
		// Waits one frame before resizing the banner to its sprite's pixel size.
		yield return null;
		m_Banner.MakePixelPerfect();
	}

	public void pushItem() {
		if ( null != m_push_del ) {
			m_push_del( Index, m_data );
		}
	}

	public void setName( bool flg, int id ) {
		m_StageName.text	= m_data._16;
		EventName	= m_data._16;
	}
}
