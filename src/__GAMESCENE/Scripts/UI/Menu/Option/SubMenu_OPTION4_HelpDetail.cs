/*
 * Help detail page showing a category title, a content title and body text. The content menu calls
 * setData first, and PreProcess copies the stored values into the three labels.
 */
using UnityEngine;

public class SubMenu_OPTION4_HelpDetail : SubMenuBase
{
	private string m_Category;
	private HelpMaster.Content m_data;
	public UILabel m_CategoryTitle;
	public UILabel m_ContentTitle;
	public UILabel m_ContentDetail;
	
	public DragHoverManager test_hover_parent;
	public DragHoverItem test_dragWindow;
	public DragHoverItem test_dragWindow2;
	
	public UISprite test_Sprite;
	public UISprite test_Sprite2;
	
	protected override void Awake( )
	{
		base.Awake();
		
		// 戻る設定
		MenuLink<SubMenu_OPTION4_HelpContent>();
	}
	
	protected override void Start( )
	{
		base.Start();
	}
	
	public override void PreProcess()
	{
		base.PreProcess();
		setWindow();
	}
	
	public override void PostProcess()
	{
		base.PostProcess();
	}
	
	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
	}
	
	/// <summary>
	/// Reads m_data.m_name and m_data.m_text, so setData must have been given a non-null content
	/// before PreProcess.
	/// </summary>
	public void setWindow()
	{
		m_CategoryTitle.text = m_Category;
		m_ContentTitle.text = m_data.m_name;
		m_ContentDetail.text = m_data.m_text;
	}
	
	public void setData(string category , HelpMaster.Content data)
	{
		m_Category = category;
		m_data = data;
	}
}
