/// <summary>
/// 通信結果コード（0が成功）
/// サーバーのエラーは10000番台、クライアント側は20000番台、課金は40000 + PurchaseManager.Error
/// </summary>
public enum NetworkError
{
	/// <summary>
	/// Zero is success, and the named server, client and purchase codes sit in separate number
	/// ranges.
	/// </summary>
	NoError = 0,

	// サーバー：セッション・システム
	Maintenance = 10001,
	/// <summary>
	/// Members without a value count up from the one before: InvalidClientVersion is 10002,
	/// InvalidClock 10003, NotPlayingClear 10004. Inserting or reordering a member shifts every
	/// later one.
	/// </summary>
	InvalidClientVersion,
	InvalidClock,
	NotPlayingClear,
	InvalidTransferId,
	EarlyReceiptBuy,
	// サーバー：プレイヤーの上限
	StaminaRecoveryMax,
	FollowCountMax,
	FollowerCountMax,
	// サーバー：フレンド検索
	OneSelfSearch,
	OneSelfRequestApply,
	NotExistUserSearch,
	// サーバー：ガチャ
	NotExistGacha,
	NotExistFreeGacha,
	ExpiredGacha,
	ExpiredFreeGacha,
	// サーバー：シリアル・招待コード
	NoExistRewardCode,
	NoExistItemRewardCode,
	UsedRewardCode,
	OverLimitRewardCode,
	ExpirationRewardCode,
	ExpirationCampaignCode,
	InvalidRewardCode,
	UsedInviteCode,
	NoExistInviteCode,
	InviteSelfInputCode,
	// サーバー：入力
	InvalidInputCharacter,

	// クライアント
	ParseError = 20001,
	CreateHttpRequest,
	NotConnected,
	Timeout,
	Abort,
	AssetBundle,
	LoginAccountStop,
	InappropriateExpression,
	Retry = 20014,

	// 課金（40000 + PurchaseManager.Error）
	PurchaseUnavailable = 40001,
	/// <summary>
	/// 40006 is 40000 plus PurchaseManager error 6.
	/// </summary>
	PurchaseCanceled = 40006,
}
