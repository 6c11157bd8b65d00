/*
 * Destroys a networked object across Photon once its Animator enters a chosen state; only the
 * owning client checks and destroys.
 */
using UnityEngine;


[RequireComponent(typeof(Animator))]
public class AnimatorDestructorPhoton : MonoBehaviour
{
	[SerializeField] private	int		destroyLayerIndex = 0;				//	破棄判別に使うアニメーション（ステート）のあるレイヤー番号
	[SerializeField] private	string	destroyStateName  = "New State";	//	破棄判別に使うアニメーション（ステート）の名前
	//	 Animator上でDestroy判定に使いたいステート名、レイヤー名を書いたものを
	//	 XXXX.YYY  (XXXはレイヤー名、YYYはステート名)
	//	という風に入力する。
	
	private	int		destroyStateHash;
	
	private	Animator	animator;
	
	//-----------------------------------------------------------------------------
	void Start ()
	{
		animator = GetComponent<Animator>();
		//	Animatorから判別に使うステートのハッシュを求める。
		string		layerName = animator.GetLayerName( destroyLayerIndex );
		// The hash covers the full path "Layer.State", the same form as the nameHash compared in
		// Update.
		destroyStateHash = Animator.StringToHash ( layerName + "." + destroyStateName );
	}
	
	//-----------------------------------------------------------------------------
	void Update ()
	{
		//	オーナーのみ実行
		if( !GetComponent<PhotonView>().isMine )
		{
			return;
		}

		//	指定されたアニメーションステートと同じならオブジェクトを破棄する。
		if( destroyStateHash == animator.GetCurrentAnimatorStateInfo( destroyLayerIndex ).nameHash )
		{
			PhotonNetwork.Destroy(gameObject);
		}
	}
}
