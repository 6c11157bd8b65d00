using UnityEngine;

public class StandbySkillIcon : MonoBehaviour
{
		public TextMesh m_Name;	//スキル名

		private SpriteRenderer m_Window;

		// Use this for initialization
		void Start ()
		{
				m_Window = gameObject.GetComponent<SpriteRenderer> ();
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Each frame, copies the window's alpha onto every child TextMesh so the text
				// fades with the window while keeping its own color.
				if ((bool)m_Window) {
						Color color = m_Window.color;

						TextMesh[] child = transform.GetComponentsInChildren<TextMesh> ();
						foreach (TextMesh one in child) {
								Color c = one.color;
								c.a = color.a;
								one.color = c;
						}
				}
		}

		/// <summary>
		/// 名前を設定
		/// </summary>
		/// <param name="name">Name.</param>
		public void SetName(string name){
				m_Name.text = name;
		}
}
