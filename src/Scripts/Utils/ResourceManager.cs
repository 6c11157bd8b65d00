/*
 * Caches Resources load results in static dictionaries keyed by path, so each asset is loaded once
 * until Clear empties all three caches. Failed loads are cached too: a missing path stores null
 * and keeps returning null without another load.
 */
using System.Collections.Generic;
using CybeVex;
using UnityEngine;


/// <summary>
/// リソースマネージャー
/// </summary>

public class ResourceManager
{
		// テクスチャのローカルデータ
		static Dictionary<string, Texture2D> loadedTextures = new Dictionary<string, Texture2D> ();
		// スプライトのローカルデータ
		static Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite> ();
		//ScritableObjectのローカルデータ
		static Dictionary<string, ScriptableObject> loadedScript = new Dictionary<string, ScriptableObject> ();

		// ファイル名指定
		public static Texture2D LoadTexture (string path)
		{
				// ローカルになかったら読み込んでおく
				if (!loadedTextures.ContainsKey (path)) {
						loadedTextures.Add (path, Resources.Load<Texture2D> (path));
				}
				return loadedTextures [path];
		}

		/// <summary>
		/// ファイル名指定
		/// </summary>
		/// <param name="path">パス.</param>
		public static T Load<T> (string path) where T : ScriptableObject
		{
				// ローカルになかったら読み込んでおく
				if (!loadedScript.ContainsKey (path)) {
						loadedScript.Add (path, Resources.Load<T> (path));
				}
				// This cache is shared across types, so a path first loaded as another
				// ScriptableObject type returns null here through the as cast.
				return loadedScript [path] as T;
		}

		/// <summary>
		/// スプライトの取得
		/// </summary>
		/// <param name="path">パス.</param>
		public static Sprite LoadSprite (string path)
		{
				if (!loadedSprites.ContainsKey (path)) {  
						loadedSprites.Add (path, Resources.Load<Sprite> (path));
				}
				return loadedSprites [path];
		}

		/// <summary>
		///　スプライトの取得
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="spriteName">Sprite name.</param>
		public static Sprite LoadSprites (string path, string spriteName)
		{
				// Named sprites share the dictionary with LoadSprite, under keys such as
				// "ui/icons+star" for path ui/icons and name star.
				string key = string.Format ("{0}+{1}", path, spriteName);
				if (!loadedSprites.ContainsKey (key)) {
						Sprite[] sprites = Resources.LoadAll<Sprite> (path);			
						// Array.Find returns null when no sprite has that name, and that null is
						// cached.
						loadedSprites.Add (key, System.Array.Find (sprites, sprite => sprite.name.Equals (spriteName)));
				}
				return loadedSprites [key];
		}

		/// <summary>
		/// ローカルデータをクリアします
		/// </summary>
		public static void Clear ()
		{
				loadedTextures.Clear ();
				loadedSprites.Clear ();
				loadedScript.Clear ();		
		}
}
