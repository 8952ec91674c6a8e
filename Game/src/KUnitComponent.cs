/*
 * Base for unit parts that forwards Unity's Awake and Start to virtual hooks. Update and
 * LateUpdate are forwarded only after OnInitUnitComponent has run, so parts stay idle until
 * KUnit.InitUnit reaches them.
 */
using UnityEngine;

public abstract class KUnitComponent : MonoBehaviour
{
  public KUnit    m_unit = null;
  public GameClient.NetworkView m_nv = null;
  private bool    m_initUnitComponent = false;

  // Use this for initialization
  void Awake()
  {
    OnAwake();
  }

  /// <summary>
  /// Overrides must call this base so that m_unit is set and per-frame updates start.
  /// </summary>
  public virtual void OnInitUnitComponent(KUnit _unit)
  {
    m_unit = _unit;
    m_initUnitComponent = true;
  }

  public virtual void OnLateInitUnitComponent()
  {
  }

  public virtual void NotifyInitUnitComponent(GameClient.NetworkPlayer _np)
  {
  }

  /// <summary>
  /// Disabling the component stops its Update and LateUpdate.
  /// </summary>
  public virtual void OnDeactive()
  {
    //....disable self
    enabled = false;
  }

  void Start()
  {
    OnStart();
  }

  // Update is called once per frame
  void Update()
  {
    if (!m_initUnitComponent)
    {
      return;
    }

    OnUpdate();
  }

  void LateUpdate()
  {
    if (!m_initUnitComponent)
    {
      return;
    }

    OnLateUpdate();
  }

  protected virtual void OnAwake()
  {
    m_nv = GetComponent<GameClient.NetworkView>();
  }

  protected virtual void OnStart()
  {
  }

  protected virtual void OnUpdate()
  {
  }

  protected virtual void OnLateUpdate()
  {
  }
}
