/*
 * Turns an event into a list of string key/value pairs and hands it to the SDK's analytics send;
 * the wrapper builds a sender and sends at once. Building from an object looks up the event ID by
 * the object's type. It then joins the common fields with the object's own fields, both read by
 * reflection, so field names become keys and ToString results become values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// KPI送信用ラッパー
/// </summary>
class KpiSendWrapper
{
	/// <summary>
	/// KPI送信
	/// </summary>
	/// <param name="eventId">送信イベントID</param>
	public static void SendEvent(string eventId)
	{
		KpiSender sender = new KpiSender(eventId);
		sender.SendEvent();
	}


	/// <summary>
	/// KPI送信
	/// </summary>
	/// <param name="obj">送信イベントオブジェクト</param>
	public static void SendEvent(object obj)
	{
		KpiSender sender = new KpiSender(obj); 
		sender.SendEvent();
	}
}


/// <summary>
/// KPI送信用クラス
/// </summary>
class KpiSender
{
	/// <summary>
	/// Non-public fields are included, so payload classes can keep their fields private and still
	/// have them sent.
	/// </summary>
	private const BindingFlags FieldBindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField;
	private List<KeyValuePair<string, string>> payloadList;

	// 送信イベントID
	private string eventId;


	/// <summary>
	/// A sender built from an ID alone carries only the common fields.
	/// </summary>
	public KpiSender(string eventId)
	{
		this.eventId = eventId;

		KpiCommon kpiCommon = new KpiCommon();
		this.payloadList = CreatePayloadList(kpiCommon.Get());
	}

	public KpiSender(object obj)
	{
		Type type = obj.GetType();
		// An unmapped type leaves eventId null. The payload is still built, but SendEvent then
		// returns without sending anything.
		if (Kpi.eventDict.ContainsKey(type))
		{
			this.eventId = Kpi.eventDict[type];
		}
		
		KpiCommon kpiCommon = new KpiCommon();
		this.payloadList = CreatePayloadList(kpiCommon.Get());
		this.payloadList.AddRange(CreatePayloadList(obj));
	}


	/// <summary>
	/// KPI送信
	/// </summary>
	public void SendEvent()
	{
		if (string.IsNullOrEmpty(this.eventId))
		{
			return;
		}
		MobageAdSDK.AddLog("**** eventId: " + this.eventId, false);
		foreach (KeyValuePair<string, string> item in this.payloadList)
		{
			MobageAdSDK.AddLog("Key: " + item.Key + " Value: " + item.Value, false);
		}
		MobageAdSDK.SendAnalyticsEvent(this.eventId, this.payloadList);
	}


	/// <summary>
	/// パラメーターチェック
	/// </summary>
	public void CheckParameter()
	{
		MobageAdSDK.AddLog("==== eventId: " + this.eventId, false);
		foreach (KeyValuePair<string, string> item in this.payloadList)
		{
			MobageAdSDK.AddLog("Key: " + item.Key + " Value: " + item.Value, true);
		}
	}


	/// <summary>
	/// KPI送信用ペイロードリスト作成
	/// </summary>
	/// <param name="obj">オブジェクト</param>
	private List<KeyValuePair<string, string>> CreatePayloadList(object obj)
	{
		Type type = obj.GetType();
		var fieldInfo = type.GetFields(FieldBindingFlags);
		List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
		foreach (FieldInfo field in fieldInfo)
		{
			var name = field.Name;
			object value = null;
			try
			{
				value = field.GetValue(obj);
			}
			catch (Exception e)
			{
				MobageAdSDK.AddLog("Exception GetValue: " + e.ToString(), true);
				MobageAdSDK.AddLog("name: " + name, true);
			}
			
			// Null fields, such as an unset string or KpiVarchar, are logged and left out instead
			// of being sent as an empty value. A field whose read throws ends up the same way,
			// because value stays null.
			if (value != null)
			{
				list.Add(new KeyValuePair<string, string>(name, value.ToString()));
			}
			else
			{
				MobageAdSDK.AddLog("KPI name value is null: " + name, true);
			}
		}
		return list;
	}
}
