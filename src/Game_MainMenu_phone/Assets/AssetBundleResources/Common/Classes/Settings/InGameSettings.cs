/*
 * Stores tuning values for the in-game battle presentation as a ScriptableObject asset: animation
 * curves, time scales, wait and animation durations, an effect position and debug UI flags. Unity
 * serializes each public field and shows it in the Inspector under its Header label. The field
 * initializers only supply defaults for a newly created instance, and values saved in an asset
 * replace them. The class holds data only and has no methods.
 */
using UnityEngine;

namespace Settings
{
    /// <summary>
    /// As a ScriptableObject, instances are made with ScriptableObject.CreateInstance or as project
    /// assets, not with new.
    /// </summary>
    public class InGameSettings : ScriptableObject
    {
        [Header("[カーブ] ターン開始時スキルアイコン上昇)")]
        public AnimationCurve curveSkillIcon_OnCardSet;

        [Header("[カーブ]攻撃フェーズ開始時 スキルアイコン上昇")]
        public AnimationCurve curveSkillIcon_OnAttack;

        /// <summary>
        /// This scale has no initializer, so it starts at 0 in a new instance; the other time
        /// scales here default to 1.
        /// </summary>
        [Header("[時間スケール] スキルアイコン上昇")]
        public float time_scale_curveSkillIcon_OnAttack;

        /// <summary>
        /// Defaults to false, while the single-play flag further down defaults to true.
        /// </summary>
        [Header("[フラグ]　デバッグUIを表示するかどうか(マルチ)")]
        public bool isShowDebugUI_Multi;

        [Header("[位置]全体攻撃時のエフェクトの座標")]
        public Vector3 position_effect_allAttack = new Vector3(0, 286, 0);

        [Header("[時間スケール] プレイヤーHP数字 フェードイン")]
        public float scale_time_FadeIn_PlayerHPNumberSprite = 1f;

        /// <summary>
        /// Linear(0, 0, 1, 1) runs from value 0 at time 0 to value 1 at time 1. Evaluated at 0.25
        /// it gives 0.25, whereas the fade-out curve below gives 0.75 there.
        /// </summary>
        [Header("[カーブ]　プレイヤーHP数字 フェードイン")]
        public AnimationCurve curve_FadeIn_PlayerHPNumberSprite =
            AnimationCurve.Linear( 0, 0, 1, 1 );

        [Header("[時間スケール] プレイヤーHP数字 フェードアウト")]
        public float scale_time_FadeOut_PlayerHPNumberSprite = 1f;

        [Header("[カーブ] プレイヤーHP数字 フェードアウト")]
        public AnimationCurve curve_FadeOut_PlayerHPNumberSprite =
            AnimationCurve.Linear( 0, 1, 1, 0 );

        /// <summary>
        /// The field name ends in Decreas, while the curve's name ends in Decrease. Unity matches
        /// saved values by field name, so renaming this or any field loses the values stored in
        /// existing assets unless FormerlySerializedAs is added.
        /// </summary>
        [Header("[時間スケール] プレイヤーHP 裏ゲージの変化")]
        public float scale_time_backBarDecreas = 1f;

        [Header("[カーブ]  プレイヤーHP 裏ゲージの変化")]
        public AnimationCurve curve_backBarDecrease =
            AnimationCurve.Linear( 0, 0, 1, 1 );

        [Header("[移動時間]　場札エリア")]
        public float time_move_FieldCardArea = 0.3f;

        [Header("[時間スケール]　場札エリア 画面内から画面外へ移動するときの時間スケール")]
        public float scale_time_MoveOut_FieldCardArea = 1f;

        [Header("[時間スケール]　場札エリア 画面外から画面内へ移動するときの時間スケール")]
        public float scale_time_MoveIn_FieldCardArea = 1f;

        [Header("[待機時間] ユニットカードを取得してからスキルアイコンが出現するまでの待ち時間")]
        public float time_wait_SkillIconAppear_AfterGetUnitCard = 1f;

          [Header("[待機時間]  フィニッシュ表示してから場札が左右にはけるまでの待ち時間")]
        public float time_wait_FieldCardAreaFadeOut_AfterAppearFinishObject = 0.2f;

        [Header("[待機時間]　フィニッシュ表示してから出撃ユニット数を表示しはじめるまでの待ち時間")]
        public float time_wait_ShowAttackUnitNumber_AfterShowFinishObject = 0.55f;

        /// <summary>
        /// Shares the 0.55 default with the attack-unit-number wait above, but the two are separate
        /// fields and can be tuned apart.
        /// </summary>
        [Header("[待機時間]　フィニッシュ表示してから攻撃力数字が増え始めるまでの待ち時間")]
        public float time_wait_AttackNumberRise = 0.55f;

        [Header("[待機時間]　ユニットアイコンが高速点滅してから攻撃力数字がジャンプするまでの待ち時間")]
        public float time_wait_AttackNumberJump_AfterQuickIconFlash = 0.95f;

        [Header("[アニメーション時間]　スタンバイスキルの玉が落ち始めてから次のアニメーション再生開始までの時間")]
        public float time_animator_BoostBall_OnGetBoostCard = 0.95f;

        [Header("[待機時間] エネミーターンカウントダウン後,攻撃を行なうまでの待ち時間")]
        public float time_wait_enemyAttack_AfterEnemyTurnCountDown = 0.5f;

        [Header("[アニメーション時間] エネミー登場演出の再生時間")]
        public float time_length_PlayEnemyFadeIn = 0.2f;

        [Header("[待機時間] エネミー死亡演出を再生するまでの待ち時間")]
        public float time_wait_beforePlayEnemyFadeOut = 0.4f;

        [Header("[アニメーション時間] エネミー死亡演出の再生時間")]
        public float time_length_PlayEnemyFadeOut = 0.2f;

        [Header("[待機時間]　攻撃が終わった後,アイテム回収演出を再生するまでの待ち時間")]
        public float time_wait_playItemCollection_AfterUnitAttackEnd = 0.5f;

        [Header("[待機時間]　コンティニューのウィンドウを開くまでの待ち時間")]
        public float time_wait_BeforeOpenContinueWindow = 1.5f;

        [Header("[時間差]　スキルチャージ完了エフェクト再生の時間差")]
        public float time_delay_skillChargeEffect = 0.03f;

        [Header("[待機時間]ボス登場演出を再生してからボスが登場するまでの待ち時間")]
        public float time_wait_BossAppear_after_AppearanceEffect = 0.5f;

        [Header("[フラグ]　デバッグUIを表示するかどうか(シングル)")]
        public bool isShowDebugUI_Single = true;

        [Header("[待機時間]　アクティブスキル攻撃を受けてからエネミーのカウンター攻撃が発動するまでの待ち時間")]
        public float time_wait_enemyCounterAttack_AfterActiveSkill = 0.32f;
        /*チュートリアル*/

        [Header("[表示時間][チュートリアル]　スキルウィンドウを出しっぱなしにする時間")]
        public float time_ForceOpenSkillWindow = 4.0f;

        /// <summary>
        /// The tutorial timings start at the window display time above, which defaults to 4.0; the
        /// 2-1 waits default to 0.05, 0.1 and 0.3.
        /// </summary>
        [Header("[待機時間][チュートリアル2-1]　スキルウィンドウが開いた後テキストを出すまでの時間")]
        public float time_wait_Tutorial_2_1_appeartext_after_skillwindowopen = 0.05f;

        [Header("[待機時間][チュートリアル2-1]　スキルウィンドウが閉じはじめてからテキストが消えるまでの時間")]
        public float time_wait_Tutorial_2_1_hidetext_after_skillwindowclose = 0.1f;

        [Header("[待機時間][チュートリアル2-1] Wave2 必殺技発動確認画面でいいえを押してから再びテキストが表示されるまでの待ち時間")]
        public float time_wait_Tutorial_2_1_AppearText_After_Click_ActiveSkillConfirmWindow_NoButton = 0.3f;

        [Header("[待機時間][効果音]　出撃ユニット数を表示してから停止SEを再生するまでの待ち時間")]
        public float time_wait_PlaySE_AttackUnitNumberObjectMotionStop_AttackUnitNumberObjectMotionStart = 0.6f;
    }
}
