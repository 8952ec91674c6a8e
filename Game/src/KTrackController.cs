/*
 * Scrolls the texture offset of this renderer's material by the distance moved along the reference
 * transform's forward, so a track appears to roll. Scrolling runs in FixedUpdate only while the
 * object is visible, the close flag is set and the position has changed.
 */
using UnityEngine;

public class KTrackController : MonoBehaviour
{
  public enum EOffsetDir
  {
    eOffsetX,
    eOffsetY,
  }

  public Transform  m_refTrans = null;
  public EOffsetDir m_eOffsetDir = EOffsetDir.eOffsetY;
  public bool       m_needScrollNormalMap = false;

  private Transform m_trans = null;
  private float m_trackCoef = 0.75f;
  private Material m_mtl = null;

  private Vector3 m_lastPos;
  private Vector3 m_lastForward;
  private bool m_isVisible = false;
  private bool m_isClose = true;

	// Use this for initialization
	void Start()
  {
    // Without an assigned reference, the parent supplies the forward direction.
    if (m_refTrans == null)
    {
      m_refTrans = transform.parent;
    }
    m_trans = transform;
    m_lastPos = m_trans.position;
    m_lastForward = m_refTrans.forward.normalized;
    // Reading renderer.material gives this renderer its own material instance, so the offsets do
    // not move other objects' textures.
    m_mtl = renderer.material;
	}

  private void OnBecameVisible()
  {
    m_isVisible = true;
  }

  private void OnBecameInvisible()
  {
    m_isVisible = false;
  }

  public void SetCloseFlag(bool _isClose)
  {
    m_isClose = _isClose;
  }

  private void FixedUpdate()
  {
    if (m_isVisible == false)
    {
      return;
    }

    // These early returns leave m_lastPos unchanged, so the next step that does scroll includes
    // all movement made while skipped.
    if (m_isClose == false)
    {
      return;
    }

    if (m_trans.position == m_lastPos)
    {
      return;
    }

    Vector3 posDiff = m_trans.position - m_lastPos;
    // Projecting onto the previous forward gives signed travel: moving 2 units forward adds 1.5 to
    // the offset, and moving 2 units back subtracts 1.5.
    float length = Vector3.Dot(posDiff, m_lastForward);

    if (m_eOffsetDir == EOffsetDir.eOffsetX)
    {
      Vector2 texOffset = m_mtl.GetTextureOffset("_MainTex");
      texOffset.x += length * m_trackCoef;
      m_mtl.SetTextureOffset("_MainTex", texOffset);

      if (m_needScrollNormalMap)
      {
        texOffset = m_mtl.GetTextureOffset("_BumpMap");
        texOffset.x += length * m_trackCoef;
        m_mtl.SetTextureOffset("_BumpMap", texOffset);
      }
    }
    else if (m_eOffsetDir == EOffsetDir.eOffsetY)
    {
      Vector2 texOffset = m_mtl.GetTextureOffset("_MainTex");
      texOffset.y += length * m_trackCoef;
      m_mtl.SetTextureOffset("_MainTex", texOffset);

      if (m_needScrollNormalMap)
      {
        texOffset = m_mtl.GetTextureOffset("_BumpMap");
        texOffset.y += length * m_trackCoef;
        m_mtl.SetTextureOffset("_BumpMap", texOffset);
      }
    }

    m_lastPos = m_trans.position;
    m_lastForward = m_refTrans.forward.normalized;
  }
}
