/*
 * Moves this object along its local z axis with a one-second ease-out tween.
 */
using UnityEngine;

public class FieldMove : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void Updata()
    {

    }

    public void Move(float move)
    {
        TweenData data = new TweenData(gameObject, TweenType.EaseOutQuad, 1,
                                            (val) =>
                                            {
                                                // Each callback adds val × move to the current
                                                // position rather than to a fixed start, so the
                                                // offsets add up across callbacks.
                                                transform.localPosition =
                                        Vector3.forward * val * move + transform.localPosition;
                                            });
        data.Play();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
