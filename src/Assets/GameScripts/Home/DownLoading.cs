/*
 * Mirrors the asset-bundle download progress every frame as a gauge fill and a whole-number
 * percentage, starting both at zero in Start.
 */
using UnityEngine;

public class DownLoading : MonoBehaviour {

    /// <summary>
    /// ダウンロード進捗　（ゲージ）
    /// </summary>
    [SerializeField]
    private UISprite m_Gauge;

    /// <summary>
    ///ダウンロード進捗　（数値）
    /// </summary>
    [SerializeField]
    private UILabel m_ProgressNum;

    // Use this for initialization
    void Awake () {
	
	}
	
	void Start () {
        m_Gauge.fillAmount = 0;
        m_ProgressNum.text = "0";
	}
	
    void Update()
    {
        float progress = AssetBundleManager.Instance.Progress;
        // Progress is used directly as the fill amount, which runs from 0 to 1.
        m_Gauge.fillAmount = progress;


        // The cast truncates, so 0.456 shows as 45, and full progress shows 100.
        int progressInt = (int)(progress * 100);
        m_ProgressNum.text = progressInt.ToString();

    }


}
