
/// <summary>
 /// 通信コマンド定義
 ///
/// マルチプレイゲスト側勝利時の処理.
/// </summary>
public class NwCmdMultiplayGuestclear : NwCmdBase
{
    /// ダンジョン種別
    private int dungeonType = 0;
    /// ソロプレイフラグ
    private int single = 0;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="dungeonType">ダンジョン種別.</param>
    /// <param name="single">ソロプレイフラグ.</val>
    public NwCmdMultiplayGuestclear(int dungeonType, int single)
    {
        // The endpoint path is fixed; the dungeon type and solo flag reach the request only
        // through AddPost, not through the URL.
        urlData = new UrlData(string.Format("/multiplay/guestclear"));
        this.dungeonType = dungeonType;
        this.single = single;
    }
    
    /// <summary>
    /// Null until Parse gets a non-null result. It then holds the whole decoded reply, including
    /// the player and guest progress, gold, units and reward arrays.
    /// </summary>
    public OutParam outParam { get; private set; }
    
    protected override void AddPost()
    {
        // Sends the data version last stored in authClass. Parse overwrites that value with the
        // reply's _00, so a later command that reads authClass.DataVersion sends the version this
        // reply returned.
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        SetIntParam("dungeon_type", dungeonType);
        SetIntParam("single", single);
    }
    /// <summary>
    /// Only a null deserialization result counts as ParseError. Otherwise the reply is kept, its
    /// version is adopted and NoError is returned.
    /// </summary>
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            outParam = result.data;
            // For example, a reply with _00 = 120 sets authClass.DataVersion to 120, which the
            // next command's AddPost then posts as "version".
            authClass.DataVersion = result.data._00;
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
    
    /// <summary>
    /// Fields are positional keys _00 to _14. The user rank _03 is a string while the guest rank
    /// _06 is an int, so the two ranks cannot be assigned to each other.
    /// </summary>
    public class OutParam
    {
        /// データバージョン
        public int _00;
        /// ユーザ経験値
        public int _01;
        /// ユーザレベル
        public int _02;
        /// ユーザランク
        public string _03;
        /// マルチプレイゲストユーザ経験値
        public int _04;
        /// マルチプレイゲストユーザレベル
        public int _05;
        /// マルチプレイゲストユーザランク
        public int _06;
        /// 所持ゴールド
        public int _07;
        /// ボスが与えたダメージ
        public NwDataPlayerUnit[] _08;
        /// マルチプレイ世界初ボーナス(prof.jsonのhobostにユーザーでかいてること).
        public NwDataMultiFirstMeetBonus _09;
        /// 獲得無料石
        public NwDataRewardItem[] _10;
        /// 獲得エボリューションポイント
        public int _11;
        /// エボリューションリボン
        public NwDataRewardItem[] _12;
        /// 経験値
        public int _13;
        /// ゴールド
        public int _14;
    }
}
