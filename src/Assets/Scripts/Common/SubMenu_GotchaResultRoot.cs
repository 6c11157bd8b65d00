/*
 * Publishes itself as the static Instance in Start so that the gacha flow can switch to this
 * screen.
 */
using UnityEngine;

public class SubMenu_GotchaResultRoot : MonoBehaviour
{
    public static SubMenu_GotchaResultRoot Instance { get; private set; }

    void Start() {
        Instance = this;
    }

    void Update() {
        
    }
}
