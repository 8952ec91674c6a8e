/*
 * Base class for the game's screen states. InitState caches the manager's services and subscribes
 * the message handlers. BeginState and EndState show or hide the state's UI root and switch the
 * component on or off. Unity's OnEnable and OnDisable follow that switch to turn the disconnect
 * handler on and off. Subclasses override the empty hooks.
 */
using UnityEngine;

public class KGameState : MonoBehaviour
{
    public enum EGameState
    {
        eInvalidState = 0,
        eLoginState,
        eEntryState,
        eConstructState,
        eLobbyState,
        eRoomState,
        eCombatState,
    }

    protected KGameManager              m_gameMgr;
    protected KHintService              m_hintService;
    protected KNetworkService           m_networkService;
    protected KDBUserInfo                   m_dbUserInfo;

    public  EGameState                  m_eGameState;
    public  GameObject                  m_ui;
    public  string                      m_onTargetSceneLoadedMsg;
    private KMsgHandler0                m_msgOnTargetSceneLoaded;
    private KMsgHandler0                m_msgOnDisconnectedFromNetwork;

    public virtual void InitState()
    {
        m_gameMgr = KGameManager.Get();
        m_hintService = m_gameMgr.m_hintService;
        m_networkService = m_gameMgr.m_networkService;
        m_dbUserInfo = m_gameMgr.m_dbUserInfo;

        // An empty message name leaves m_msgOnTargetSceneLoaded unset, so OnTargetSceneLoaded is
        // never reached for this state.
        if (m_onTargetSceneLoadedMsg.Length != 0)
        {
            m_msgOnTargetSceneLoaded = new KMsgHandler0(OnTargetSceneLoaded);
            m_msgOnTargetSceneLoaded.SubscribeMsg(m_onTargetSceneLoadedMsg);
        }

        m_msgOnDisconnectedFromNetwork = new KMsgHandler0(OnDisconnectedFromNetwork);
        m_msgOnDisconnectedFromNetwork.SubscribeMsg("OnDisconnectedFromNetwork");

        // OnDisable does not fire for a component that is already disabled, so the disconnect
        // handler is muted here directly.
        if (this.enabled == false)
            m_msgOnDisconnectedFromNetwork.SetConnectFlag(false);
    }

    protected virtual void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnTargetSceneLoaded);
        KMessageManager.UnSubscribeMsg(m_msgOnDisconnectedFromNetwork);
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Dereferences the handler created in InitState, so InitState must run before the component is
    /// first enabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        m_msgOnDisconnectedFromNetwork.SetConnectFlag(true);
    }
    
    protected virtual void OnDisable()
    {
        m_msgOnDisconnectedFromNetwork.SetConnectFlag(false);
    }

    public virtual void BeginState()
    {
        m_ui.SetActive(true);
        this.enabled = true;
        // Input events that hit no widget are now sent to this state's GameObject, where OnClick
        // overrides can react to them.
        UICamera.fallThrough = gameObject;
    }
    
    public virtual void EndState()
    {
        m_ui.SetActive(false);
        // Disabling triggers OnDisable, which mutes the disconnect handler until the next
        // BeginState.
        this.enabled = false;
    }

    protected virtual void OnTargetSceneLoaded()
    {
    }

    protected virtual void OnDisconnectedFromNetwork()
    {
    }

    protected virtual void OnClick()
    {    
    }
}
