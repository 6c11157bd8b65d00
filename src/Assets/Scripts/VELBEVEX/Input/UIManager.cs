/*
 * Routes press, drag and release events from UITouchManager to scene objects that implement
 * ITouchTarget, raycasting once for each configured UI camera. Each camera gets a HitTarget that
 * maps a touch index to the target it pressed, so one finger can hold a different target under
 * each camera. A counter-based block stops new presses and drags but lets releases run.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UITouchManager))]
public class UIManager : SingletonMonoBehaviour<UIManager>
{
    public bool IsBlock { get; private set; }

    // UIを当たり判定するカメラリスト
    public Camera[] uiCameras;

    /// <summary>
    /// Builds one HitTarget per camera, so uiCameras must be filled before Awake runs; cameras put
    /// into the array later are never raycast.
    /// </summary>
    void Awake()
    {
        hitTargets = new List<HitTarget>();
        foreach (Camera camera in uiCameras)
        {
            HitTarget hitTarget = new HitTarget();
            hitTarget.Init(camera);
            hitTargets.Add(hitTarget);
        }

        // UITouchManagerがなければ、追加する
        if (SingletonMonoBehaviour<UITouchManager>.Instance == null)
        {
            gameObject.AddComponent<UITouchManager>();
        }
    }

    void OnEnable()
    {
        UITouchManager.pressEvent += PressEvent;
        UITouchManager.dragEvent += DragEvent;
        UITouchManager.releaseEvent += ReleaseEvent;
    }
    void OnDisable()
    {
        UITouchManager.pressEvent -= PressEvent;
        UITouchManager.dragEvent -= DragEvent;
        UITouchManager.releaseEvent -= ReleaseEvent;
    }

    /// <summary>
    /// Nesting depth of BlockInput calls. Two BlockInput calls followed by one UnblockInput leave
    /// IsBlock true, and extra UnblockInput calls stop at zero.
    /// </summary>
    private int blockCount = 0;
    public void BlockInput()
    {
        if (blockCount == 0)
        {
            IsBlock = true;
        }
        blockCount++;
    }
    public void UnblockInput()
    {
        if (blockCount > 0)
        {
            blockCount--;
        }
        if (blockCount == 0)
        {
            IsBlock = false;
        }
    }

    private void PressEvent(int index, Vector2 pos)
    {
        if (IsBlock)
        {
            return;
        }
        foreach (HitTarget hitTarget in hitTargets)
        {
            ITouchTarget targets = GetHitTarget(hitTarget, pos);
            // An index that already holds a target under this camera is not pressed again, so each
            // index presses at most one target per camera.
            if (targets != null && !hitTarget.targets.ContainsKey(index))
            {
                targets.Press();
                hitTarget.targets.Add(index, targets);
            }
        }
    }
    private void DragEvent(int index, Vector2 pos, Vector2 diffPos)
    {
        if (IsBlock)
        {
            return;
        }
        foreach (HitTarget hitTarget in hitTargets)
        {
            // 触った場所にTargetがあるかチェックする
            ITouchTarget target = GetHitTarget(hitTarget, pos);
            // Only indexes that pressed a target are tracked, so sliding onto a target after
            // pressing empty space never presses it.
            if (hitTarget.targets.ContainsKey(index))
            {
                // 触った場所にTargetがあかつ、前回と同じ場合はそのまま
                if (target != null && hitTarget.targets[index] == target)
                {
                    target.Hold();
                }
                // 触った場所にTargetがないもしくは、前回とちがう場合、離したイベントを発火する
                else if (hitTarget.targets[index] != null)
                {
                    hitTarget.targets[index].Release();
                    hitTarget.targets.Remove(index);
                }
            }
        }
    }

    /// <summary>
    /// Not gated by IsBlock, so a target pressed before blocking still gets Tap and then Release
    /// when the finger lifts.
    /// </summary>
    private void ReleaseEvent(int index)
    {
        foreach (HitTarget hitTarget in hitTargets)
        {
            if (hitTarget.targets.ContainsKey(index) && hitTarget.targets[index] != null)
            {
                hitTarget.targets[index].Tap();
                hitTarget.targets[index].Release();
                hitTarget.targets.Remove(index);
            }
        }
    }

    private ITouchTarget GetHitTarget(HitTarget hitTarget, Vector2 pos)
    {
        ITouchTarget target = null;
        Ray ray = hitTarget.camera.ScreenPointToRay(pos);
        RaycastHit hit = new RaycastHit();
        // The ray length and layer mask come from the camera's far clip plane and culling mask, so
        // only colliders on layers that camera renders can be hit. The first collider hit decides
        // the result, and one without an ITouchTarget component yields null.
        if (Physics.Raycast(ray, out hit, hitTarget.camera.farClipPlane, hitTarget.camera.cullingMask))
        {
            target = hit.collider.GetComponent(typeof(ITouchTarget)) as ITouchTarget;
        }
        return target;
    }

    private List<HitTarget> hitTargets;

    public class HitTarget
    {
        public Camera camera;
        public Dictionary<int, ITouchTarget> targets;

        public void Init(Camera camera = null)
        {
            this.camera = camera;
            this.targets = new Dictionary<int, ITouchTarget>();
        }
    }
}
