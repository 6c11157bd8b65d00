/*
 * Finds the scene's T component on first access and caches it. MakeInstance clones the given
 * component only when none is found, names the clone after the type and keeps it across scene
 * loads.
 */
using UnityEngine;


/// <summary>
/// シングルトンクラス
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
		private static T instance;

		public static T Instance {
				get {
						if (instance == null) {
								instance = (T)FindObjectOfType (typeof(T));
						}
			
						return instance;
				}
		}
	
		public static void MakeInstance (T component)
		{
				if (Instance == null) {
						T temp = Instantiate (component) as T;
						temp.name = typeof(T).ToString ();
						DontDestroyOnLoad (temp.gameObject);
						instance = temp;
				}
		}   
}
