using UnityEngine;

/// <summary>
/// その他
/// </summary>
public class NwSampleUtil : MonoBehaviour {
}
