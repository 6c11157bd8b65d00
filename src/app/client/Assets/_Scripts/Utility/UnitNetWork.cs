/*
 * Sends unit-related requests to the server through NetworkManager: deck setting, mixing,
 * evolution, tutorial steps, selling, favorites and unit detail. Requests that are sent pass their
 * result to the caller's delegate whether or not they succeeded. Only the sale and detail requests
 * keep data: the sale point in static m_SalePoint and the detail card in static detailCard. Both
 * are exposed through properties and keep their values from the last successful request.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitNetWork
{
    /// <summary>
    /// Holds _01 from the last successful sale and is 0 before any sale.
    /// </summary>
    private static int m_SalePoint;

    /// <summary>
    /// 進化画面からカードの情報を取得する
    /// </summary>
    /// <param name="del"></param>
    public void StartNwCmd_UnitGetmode(NetworkManager.CompletedDelegate del)
    {
        NwCmdUnitGetmode cmd = new NwCmdUnitGetmode();
    }

    /// <summary>
    /// 装備中のカメの情報更新
    /// </summary>
    public void StartNwCmd_UnitSetdeck(
		int _selectDeck,
		NetworkManager.CompletedDelegate del)
    {
        // This overload sets only the equipped deck number; every deck flag stays 0 and no id
        // lists are sent.
        NwCmdUnitSetdeck.InParam param = new NwCmdUnitSetdeck.InParam ();
		param.equip = _selectDeck;
		param.deck0 = 0;
		param.deck1 = 0;
		param.deck2 = 0;
		param.deck3 = 0;
		param.deck4 = 0;

		NwCmdUnitSetdeck cmd = new NwCmdUnitSetdeck(param);

		SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result => 
		{
			if(result.Error == NetworkError.NoError)
			{

			}
			
			if (del != null)
			{
				del(result);
			}
		});
    }

    /// <summary>
    /// Sets the equipped deck and sends the five unit ids for that one deck.
    /// </summary>
    public void StartNwCmd_UnitSetdeck(
		int _selectDeck, 
		List<string> _unitList, 
		NetworkManager.CompletedDelegate del)
    {
		NwCmdUnitSetdeck.InParam param = new NwCmdUnitSetdeck.InParam ();
		param.equip = _selectDeck;
		param.deck0 = 0;
		param.deck1 = 0;
		param.deck2 = 0;
		param.deck3 = 0;
		param.deck4 = 0;


		// Only the first five entries are used. A list with fewer than five entries throws at this
		// point, before anything is sent.
		string[] _list = new string[5]{
			_unitList[0],
			_unitList[1],
			_unitList[2],
			_unitList[3],
			_unitList[4]};


		// Only the selected deck gets flag 1 and the ids: with _selectDeck 2, deck2 is 1 and
		// deck2ids holds the list. A value outside 0–4 sends only the equip number with every flag
		// 0.
		switch (_selectDeck)
		{
		case 0: param.deck0 = 1; param.deck0ids = _list; break;
		case 1: param.deck1 = 1; param.deck1ids = _list; break;
		case 2: param.deck2 = 1; param.deck2ids = _list; break;
		case 3: param.deck3 = 1; param.deck3ids = _list; break;
		case 4: param.deck4 = 1; param.deck4ids = _list; break;
		}

		NwCmdUnitSetdeck cmd = new NwCmdUnitSetdeck(param);

		SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result => 
		{
			if(result.Error == NetworkError.NoError)
			{
				// デッキは読み込み時にキャッシュする
			}
			
			if (del != null)
			{
				del(result);
			}
		});
    }

    /// <summary>
    /// 所持デッキ取得
    /// </summary>
    public void StartNwCmd_UnitDecklist(NetworkManager.CompletedDelegate del)
    {
        NwCmdUnitDecklist decklist_cmd = new NwCmdUnitDecklist();
    }

    /// <summary>
    /// 魔物合成
    /// </summary>
    /// <param name="_BaseUnit"></param>
    /// <param name="_MatUnit"></param>
    /// <param name="del"></param>
    public void StartNwCmd_UnitMix(string _BaseUnit, List<string> _MatUnit, int _tutorial_flg, NetworkManager.CompletedDelegate del)
    {
        // Sends the base unit, the material unit ids and the tutorial flag unchanged.
        NwCmdUnitMix cmd = new NwCmdUnitMix(_BaseUnit, _MatUnit.ToArray(), _tutorial_flg);

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result =>
        {
			if(result.Error == NetworkError.NoError)
			{
			}
			
			if (del != null)
			{
				del(result);
			}
        });

    }

    public void StartNwCmdTutorialEndmix(NetworkManager.CompletedDelegate del)
    {
        NwCmdTutorialEndmix cmd = new NwCmdTutorialEndmix();

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result =>
        {
			if(result.Error == NetworkError.NoError)
			{
				
			}
			
			if (del != null)
			{
				del(result);
			}
        });

    }

    /// <summary>
    /// 進化処理　_BaseUnit　は序化させたい魔物
    /// _MatUnitは進化素材になる魔物
    /// </summary>
    /// <param name="_BaseUnit"></param>
    /// <param name="_MatUnit"></param>
    /// <param name="del"></param>
    public void StartNwCmd_UnitEvo(string _BaseUnit, List<string> _MatUnit, NetworkManager.CompletedDelegate del)
    {
        // Sends the unit to evolve and its material units; the result goes to del with no local
        // state changed.
        NwCmdUnitEvo cmd = new NwCmdUnitEvo(_BaseUnit, _MatUnit.ToArray());

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result =>
        {
			if(result.Error == NetworkError.NoError)
			{

			}
			
			if (del != null)
			{
				del(result);
			}
        });

    }

    public void StartNwCmd_TutorialEndevo(NetworkManager.CompletedDelegate del)
    {
        NwCmdTutorialEndevo cmd = new NwCmdTutorialEndevo();

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result =>
        {
			if(result.Error == NetworkError.NoError)
			{
				
			}
			
			if (del != null)
			{
				del(result);
			}
        });

    }

    public static int M_SalePoint
    {
        get
        {
            return m_SalePoint;
        }
    }

    /// <summary>
    /// 魔物売却ネットワーク
    /// </summary>
    /// <param name="unit_ids"></param>
    /// <param name="del"></param>
    public void StartNwCmd_UnitSale(
		List<string> unit_ids,
		NetworkManager.CompletedDelegate del)
    {
        // Sells the listed units. On success it sends a KPI event for each unit and stores the
        // returned _01 in m_SalePoint.
        NwCmdUnitSale cmd = new NwCmdUnitSale(unit_ids.ToArray());
        SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result =>
        {
            if (result.Error == NetworkError.NoError)
            {

                // SALEアンケートkpi 送信
                KpiUnitSale(cmd, unit_ids);

                // M_SalePoint reports this value until the next successful sale.
                m_SalePoint = cmd.outParam._01;
            }
            else
			{
            }

            if (del != null)
            {
                del(result);
            }
        });
    }

    /// <summary>
    /// お気にり魔物指示
    /// </summary>
    /// <param name="_unit"></param>
    /// <param name="_favorite"></param>
    /// <param name="del"></param>
    public void StartNwCmd_UnitFavorite(string _unit, bool _favorite, NetworkManager.CompletedDelegate del)
    {
        // 1 お気に入り指示

        NwCmdUnitFavorite cmd;
        // The favorite flag is sent as 1 for true and 0 for false.
        if (_favorite == true)
        {
            cmd = new NwCmdUnitFavorite(_unit, 1);
        }
        else
        {
            cmd = new NwCmdUnitFavorite(_unit, 0);
        }

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result =>
        {
			if(result.Error == NetworkError.NoError)
			{
			}
			
			if (del != null)
			{
				del(result);
			}

        });
    }

    /// <summary>
    /// Static, so every instance's GetDetailCard returns the card from the most recent successful
    /// detail request.
    /// </summary>
    private static CommonDataManager.cls_OneCardData detailCard;
    public CommonDataManager.cls_OneCardData GetDetailCard
    {
        get
        {
            return detailCard;
        }
    }

    /// <summary>
    /// 他人のカード詳細を取得
    /// </summary>
    /// <param name="unitId"></param>
    /// <param name="userId"></param>
    public void StartNwCmd_CmdUnitDetail(string unitId, string userId, NetworkManager.CompletedDelegate del)
    {
        NwCmdUnitDetail cmd;
        // A null or empty userId uses the constructor that takes only the unit id.
        if (string.IsNullOrEmpty(userId))
        {
            cmd = new NwCmdUnitDetail(unitId);
        }
        else
        {
            cmd = new NwCmdUnitDetail(unitId, userId);
        }

        SingletonMonoBehaviour<NetworkManager>.Instance.Request(cmd, result =>
        {
            if (result.Error == NetworkError.NoError)
            {
                // The card is built from the response fields. Level and skill level are then
                // worked out from the experience values _02 and _03 by the card's own conversion
                // methods.
                detailCard = new CommonDataManager.cls_OneCardData(cmd.outParam._00, 0, cmd.outParam._02, cmd.outParam._04, cmd.outParam._05, cmd.outParam._06, 1,cmd.outParam._03);
                detailCard.M_LV = detailCard.ExpToLv(cmd.outParam._02);
                detailCard.M_Skill_LV = detailCard.SkillExpToSkillLv(cmd.outParam._03);
				detailCard.M_UsedNo = cmd.outParam._01;
            }

            if (del != null)
            {
                del(result);
            }
        });
    }

    // SALEアンケートkpi 送信
    private void KpiUnitSale(NwCmdUnitSale cmd, List<string> unit_ids)
    {
        // Sends one CardSold event per sold unit, reading each unit's master id, rarity and level
        // from the card data it still holds.
        foreach (var unitId in unit_ids)
        {
            var unitData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(unitId);
            // This is the same for every unit: the returned _01 minus the user's current game
            // money. With _01 at 12000 and 10000 held, every unit reports 2000.
            int salePrice = cmd.outParam._01 - SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_GameMonney;

            KpiSendWrapper.SendEvent(new Kpi.CardSold(
                unitData.m_CardMaster_ID,
                (int)unitData.M_Rera,
                unitData.M_LV,
                salePrice
            ));
        }
    }
}
