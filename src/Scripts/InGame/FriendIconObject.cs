/*
 * Shows a character's icon on this object's own sprite renderer by loading the texture named in
 * the character data and assigning it through a property block.
 */
using UnityEngine;

/// <summary>
/// フレンドアイコン表示
/// </summary>
public class FriendIconObject : MonoBehaviour
{
	protected SpriteRenderer m_FriendIcon_Renderer;
	protected MaterialPropertyBlock MPB_FriendIcon;
	public SpriteRenderer m_TypeIcon_Renderer;
	protected MaterialPropertyBlock MPB_TypeIcon;
	
	void Awake()
	{
		MPB_FriendIcon = new MaterialPropertyBlock();
		MPB_TypeIcon = new MaterialPropertyBlock();
		
		// Awake must run before SetParam, which uses the block and renderer set here.
		m_FriendIcon_Renderer = gameObject.renderer as SpriteRenderer;
	}
	
	void Start()
	{
	}
	
	public void SetParam(CharaMaster.Param data)
	{
		// Null data leaves the current icon unchanged.
		if (data == null) return;
		
		// フレンドアイコン
		MPB_FriendIcon.Clear();
		Texture2D icontexture;
		// The texture comes from an asset bundle when the network config allows it, and otherwise
		// is loaded by name through ResourceManager.
		if(NetworkManager.Instance.Config.IsAvailableAB == true)
		{
			icontexture = AssetBundleHelper.Instance.LoadGameUnitIcon<Texture2D>(data.iconTexName);
		}
		else
		{
			icontexture = ResourceManager.LoadTexture(data.iconTexName);
		}
		MPB_FriendIcon.AddTexture("_MainTex", icontexture);
		m_FriendIcon_Renderer.SetPropertyBlock (MPB_FriendIcon);
	}
}
