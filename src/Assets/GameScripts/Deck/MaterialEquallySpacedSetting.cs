/*
 * Rotates the first N child objects to equal angles around Z and hides the rest.
 */
using UnityEngine;

/// <summary>
/// マテリアルを等間隔で配置するスクリプト
/// </summary>
public class MaterialEquallySpacedSetting : MonoBehaviour
{
    /// <summary> 制御するマテリアル </summary>
    [SerializeField]
    private GameObject[] m_Material;
    
    public void EquallySpaced(int _cnt)
    {
        float angleZ = 0;

        for (int i = 0; i < m_Material.Length; i++)
        {
            // With _cnt 4 the angles are 0, 90, 180 and 270; entries from index 4 on are
            // deactivated instead of rotated.
            angleZ = 360f / _cnt * i;
            if (i < _cnt)
                m_Material[i].transform.SetLocalRotationZ(angleZ);
            else
                m_Material[i].SetActive(false);

        }

    }
}
