/*
 * Places and replays a marker animation at a world position. Awake caches the clip's state and
 * doubles its speed once. ShowMarker activates the marker, moves it and restarts the clip,
 * stopping any other clips.
 */
using UnityEngine;

public class KHitMarker : MonoBehaviour {

    Transform m_selfTrans;

    public AnimationClip        m_animClip;
    AnimationState              m_animState;
    Animation                   m_anim           = null;

    void Awake() {
        m_selfTrans = transform;
        m_anim      =  animation;
        m_animState = m_anim[ m_animClip.name ];
        m_animState.speed *= 2.0f;

    }

    public void ShowMarker(Vector3 _pos) {

        gameObject.SetActive(true);
        m_selfTrans.position  =  _pos;

        m_anim.Play(m_animState.name, PlayMode.StopAll);
    }

    public void HideMarker() {
        gameObject.SetActive(false);
    }
}
