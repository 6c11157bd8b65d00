/*
 * Creates one shared T with its parameterless constructor on first access to Instance and returns
 * that same object afterwards.
 */
using UnityEngine;


/// <summary>
/// シングルトンクラス
/// </summary>
public class SingletonClass<T> where T : new()
{
		private static T instance = default(T);
		
		public static T Instance {
				get {
						if (instance == null) {
								instance = new T ();
								if (instance == null) {
										Debug.LogError (typeof(T) + "is nothing");
								}
						}						
						return instance;
				}
				
		}
}
