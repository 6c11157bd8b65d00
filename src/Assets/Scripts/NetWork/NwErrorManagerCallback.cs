/// <summary>
/// 通信結果を受けてエラーウィンドウを出す（NwErrorManagerの通信コールバック側）
/// </summary>
public partial class NwErrorManager
{
	/// <summary>
	/// NetworkManager.RequestCompletedに登録される
	/// </summary>
	public void cbErrorWindow(NetworkManager.Result result)
	{
		// Codes with their own window are handled first and each returns; NoError and Abort show
		// nothing.
		switch (result.Error)
		{
			case NetworkError.NoError:
			case NetworkError.Abort:
				return;
			case NetworkError.Retry:
				setRetryWindow();
				return;
			case NetworkError.Maintenance:
				setMainteWindow(result.ErrorMessage);
				return;
			case NetworkError.InvalidClientVersion:
				setUpdateWindow(result.ErrorMessage);
				return;
			case NetworkError.InappropriateExpression:
			case NetworkError.InvalidInputCharacter:
				setNGWordWindow(result.ErrorMessage, cbCommonWindowEnd);
				return;
		}

		// Every other code gets the common window, and fatal ones also go back to the title once
		// it closes.
		if (IsFatal(result.Error))
		{
			// その場で続けられない：閉じたらタイトルへ
			setCommonWindow(result, true, () =>
			{
				cbCommonWindowEnd();
				cbTitleBack();
			});
		}
		else
		{
			setCommonWindow(result, false, cbCommonWindowEnd);
		}
	}

	/// <summary>
	/// 端末側の通信エラーと、セッションの食い違い
	/// </summary>
	private bool IsFatal(NetworkError error)
	{
		// This depends on enum numbering: every client code from ParseError (20001) to Retry
		// (20014) counts, such as Timeout and NotConnected, while server codes count only as the
		// two listed here. Abort, Retry and InappropriateExpression are handled before this check.
		return ((int)error >= (int)NetworkError.ParseError && (int)error < (int)NetworkError.PurchaseUnavailable)
			|| error == NetworkError.InvalidClock
			|| error == NetworkError.NotPlayingClear;
	}
}
