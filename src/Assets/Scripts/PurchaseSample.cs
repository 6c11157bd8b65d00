/*
 * IMGUI test screen for the purchase flow. It initialises the network, logs in, then offers
 * buttons to fetch the server shop list, request store product details and buy each returned
 * product. isBusy hides every button and shows a connecting window while any call is in flight,
 * and each completion callback clears it. A successful Shop List replaces the items array that
 * Request Product sends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PurchaseSample : MonoBehaviour
{
  /// <summary>
  /// Set to true in WaitReady and cleared only when login completes, so no button appears before
  /// then.
  /// </summary>
  bool isBusy = false;
  string lastLog;
  public string LastLog { get { return lastLog; } set { lastLog = value; } }
  
  /// <summary>
  /// Pairs each server ID with its store product ID. NwCmdShopListCompleted replaces this array
  /// when the server returns a non-empty list.
  /// </summary>
  PurchaseManager.RequestInfo[] items = {
    new PurchaseManager.RequestInfo(4, "jp.co.belvotia.solitaire.crystal01"),
    new PurchaseManager.RequestInfo(5, "jp.co.belvotia.solitaire.crystal02"),
    new PurchaseManager.RequestInfo(6, "jp.co.belvotia.solitaire.crystal03"),
    new PurchaseManager.RequestInfo(7, "jp.co.belvotia.solitaire.crystal04"),
    new PurchaseManager.RequestInfo(8, "jp.co.belvotia.solitaire.crystal05"),
    new PurchaseManager.RequestInfo(9, "jp.co.belvotia.solitaire.crystal06"),
    new PurchaseManager.RequestInfo(10, "jp.co.belvotia.solitaire.crystal07"),
  };
       
  List<PurchaseManager.ProductInfo> products = new List<PurchaseManager.ProductInfo>();
                       

  void Start () {
    // ネットワーク初期化
    NetworkManager.Instance.Initialize(new NwSampleConfig());

    // ログを保存されているデータを読み込み
    LocalSaveDataManager.Instance.LoadUserInfo();

    StartCoroutine(WaitReady());
  }

  IEnumerator WaitReady() {
    isBusy = true;
    
    // Polls every frame until the network is ready, then clears earlier completion handlers before
    // logging in.
    while (!NetworkManager.Instance.IsReady) {
      yield return null;
    }

    NetworkManager.Instance.ClearRequestCompletedEvent();

    NwCmdUtil.StartLogin((result) => {
      isBusy = false;
    });
  }
  
  void OnGUI() {
    int marginX = 10;
    int marginY = 10;
    int areaWidth = 600;
    int areaHeight = Screen.height - marginY * 2;
    float buttonWidth = 300;
    // Sizes are scaled against a 512-pixel screen height using integer arithmetic. For example,
    // Screen.height 700 gives 30*700/512 = 41 and a spacing of 15*700/512 = 20.
    float buttonHeight = 30 * Screen.height / 512;
    int spaceHeight = 15 * Screen.height / 512;

    GUILayout.BeginArea(new Rect(marginX, marginY, areaWidth, areaHeight));
    
    if (!isBusy &&
      GUILayout.Button("Shop List",
      GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
    {
      isBusy = true;

      var cmd = new NwCmdShopList(4);
      NetworkManager.Instance.Request(cmd, (result) => {
          NwCmdShopListCompleted(cmd, result);
        });
	}
    
    GUILayout.Space(spaceHeight);

    if (!isBusy &&
      GUILayout.Button("Request Product",
      GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
    {
		MyLog("Request Product: ");
      isBusy = true;
      PurchaseManager.Instance.Request(items, (error, products) => {
          this.products = products;
          MyLog("Request Error: " + error + " Count: " + products.Count);
          isBusy = false;
        });
    }
    
    GUILayout.Space(spaceHeight);
    
    // One purchase button per product from the last Request Product callback; the list is empty
    // until then.
    foreach (var item in this.products) {
      string title = string.Format("Purchase {0}", item.productId);
      
      if (!isBusy &&
        GUILayout.Button(title, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)))
      {
        isBusy = true;
        PurchaseManager.Instance.Purchase(item.productId, (error, result, info2) => {
            MyLog("Purchase Error: " + error + " PurchaseInfos.Count: " + info2.data.Count);
            isBusy = false;
          });
      }
    }

    GUILayout.Label("LastLog: " + lastLog);
    //listenerのnullチェック無しはエラー
    if (PurchaseManager.Instance.Listener != null) {
    	GUILayout.Label("Listner: " + PurchaseManager.Instance.Listener.LastLog);
    }

    GUILayout.EndArea();
    
    // Centres the connecting window by subtracting its size from the screen size and halving the
    // result.
    if (isBusy) {
      float width = buttonWidth;
      float height = buttonHeight;
      int x = (int)((Screen.width - width) / 2);
      int y = (int)((Screen.height - height) / 2);
      GUILayout.Window(0, new Rect(x, y, width, height), (windowID) => {
	      ConnectingWindow(windowID);
	    }, string.Empty);
    }
  }

  void ConnectingWindow(int windowID) {
    GUILayout.Label("connecting...");
  }

  void MyLog(string log) {
    lastLog = log;
    LHDebug.Log(log);
  }

  /// <summary>
  /// Unlike MyLog, which replaces lastLog, this appends a line to it.
  /// </summary>
  void AddLog(string log) {
    log += "\n";
    lastLog += log;
    LHDebug.Log(log);
  }
  
  void NwCmdShopListCompleted(NwCmdShopList cmd, NetworkManager.Result result) {
    if (result.Error == NetworkError.NoError) {
      var newReqInfos = new List<PurchaseManager.RequestInfo>();
      
      MyLog("\n");
      // Each server entry supplies the server ID in _00 and the store product ID in _02. An empty
      // list leaves the previous items in place.
      for (int i = 0; i < cmd.outParam._00.Length; i++) {
        newReqInfos.Add(new PurchaseManager.RequestInfo(cmd.outParam._00[i]._00, cmd.outParam._00[i]._02));
        AddLog("id: " + cmd.outParam._00[i]._00 + " productId: " + cmd.outParam._00[i]._02);
      }
      
      if (newReqInfos.Count > 0) {
        items = newReqInfos.ToArray();
      }
    }
    
	  // Cleared even when the shop list call fails, so the buttons come back either way.
	  isBusy = false;
  }
}
