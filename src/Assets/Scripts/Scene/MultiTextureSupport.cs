#define USED_MULTI_TEXTURE_SUPPORT//5364

using UnityEngine;


#if USED_MULTI_TEXTURE_SUPPORT//5364

	public class MultiTextureSupport : MonoBehaviour{

		public Color col;

		void Update ()
		{
			Mesh mesh = GetComponent<MeshFilter>().mesh;
			if (mesh != null)
			{
				Color[] colors = new Color[mesh.vertexCount];
				for (int i = 0; i < mesh.vertexCount; i++)
				{
					colors[i] = col;
				}
				mesh.colors = colors;
			}
		}
	}
#endif
