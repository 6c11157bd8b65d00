/*
 * Destroys its own GameObject as soon as the Animator's current state on the configured layer is
 * the configured state; Start builds that state's hash once, and Update compares against it every
 * frame.
 */
using UnityEngine;

/// <summary>
/// アニメーターを監視し、指定したレイヤー・ステート名のアニメーションを再生時に破棄。
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorDestructor : MonoBehaviour
{
    Animator animator;

    [SerializeField] 
    int destroyLayerIndex;
    int destroyStateHash;

    [SerializeField] 
    string destroyStateName = "Destroy";

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        string layerName = animator.GetLayerName(destroyLayerIndex);
        // The hash is taken over the layer name, a dot and the state name, so it is tied to the
        // layer given by destroyLayerIndex.
        destroyStateHash = Animator.StringToHash(layerName + "." + destroyStateName);
    }

    // Update is called once per frame
    void Update()
    {
        if (destroyStateHash == animator.GetCurrentAnimatorStateInfo(destroyLayerIndex).nameHash)
        {
            Destroy(gameObject);
        }
    }
}
