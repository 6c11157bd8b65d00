/*
 * Places one tutorial cursor and shows only the one of its four arrow sprites whose direction
 * equals the requested rotation, hiding the other three.
 */
using UnityEngine;

public class MenuTutorialCursor : MonoBehaviour
{
    public UISprite m_CursorArow_U;
    public UISprite m_CursorArow_D;
    public UISprite m_CursorArow_L;
    public UISprite m_CursorArow_R;

    public void SetCursor(Vector3 _pos, TutorialTextMaster.ROTATION _rot)
    {
        // The cursor object is activated whatever the rotation is, even if no arrow ends up
        // visible.
        gameObject.SetActive(true);

        // カーソル矢印の位置をセット
        gameObject.transform.SetLocalPosX(_pos.x);
        // Only local x and y are taken from _pos; local z keeps its current value.
        gameObject.transform.SetLocalPosY(_pos.y);

        // カーソル矢印は上向きの時は上を表示　、、矢印[11]
        m_CursorArow_U.gameObject.SetActive( _rot == TutorialTextMaster.ROTATION.TOP );
        // Each arrow's TweenPosition is played forward even when its sprite has just been hidden.
        m_CursorArow_U.GetComponent<TweenPosition>().PlayForward();

        // 下向きの時は下を表示　、、矢印[12]
        m_CursorArow_D.gameObject.SetActive( _rot == TutorialTextMaster.ROTATION.DOWN );
        m_CursorArow_D.GetComponent<TweenPosition>().PlayForward();

        // 左向きの時は左を表示　、、矢印[13]
        m_CursorArow_L.gameObject.SetActive( _rot == TutorialTextMaster.ROTATION.LEFT );
        m_CursorArow_L.GetComponent<TweenPosition>().PlayForward();

        // 右向きの時は右を表示　、、矢印[14]
        m_CursorArow_R.gameObject.SetActive( _rot == TutorialTextMaster.ROTATION.RIGHT );
        m_CursorArow_R.GetComponent<TweenPosition>().PlayForward();
    }
}
