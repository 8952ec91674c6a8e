/*
 * Drives the modal hint, busy, error and question panels and two floating HUD text outputs,
 * filling their labels from raw strings or from KLocalizeManager lookups. Awake subscribes four
 * handlers, so close, yes and no events arrive by message name rather than by direct calls. Before
 * a panel is shown, callers can park GameObjects and message names. Closing the hint, error or
 * question panel reactivates the parked objects and emits the parked messages, then empties both
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class KHintService : MonoBehaviour {

    // Hint
    public GameObject m_hint;
    public UILabel m_hintLabel;

    // Busy
    public GameObject m_hintBusy;
    public UILabel m_busyLabel;

    // error
    public GameObject m_hintError;
    public UILabel m_errorLabel;
    /// <summary>
    /// These handlers are created in Awake and kept in fields so that OnDestroy can unsubscribe the
    /// same instances.
    /// </summary>
    KMsgHandler0 m_msgOnCloseHint;
    KMsgHandler0 m_msgOnCloseHintError;

    // Question
    public GameObject m_hintQuestion;
    public UILabel m_questDescLabel;
    /// <summary>
    /// Target for the yes and no answers: m_yesCallBack and m_noCallBack are method names sent to
    /// this object, and an empty name means no call.
    /// </summary>
    public GameObject m_callBackGO;
    public string m_yesCallBack;
    public string m_noCallBack;
    KMsgHandler0 m_msgYesCallBack;
    KMsgHandler0 m_msgNoCallBack;

    // HUD
    public HUDText m_hudText;
    public KGuiHudText m_hudText2;

    // stack
    public List<GameObject> m_stackGOList             = new List<GameObject>();
    /// <summary>
    /// Message names emitted as KMsg, in insertion order, when a panel closes.
    /// </summary>
    public List<string>     m_callbackMsgList         = new List<string>();

    /// <summary>
    /// Each handler is bound to one named message, so the panels' buttons can close them or answer
    /// them by emitting those names.
    /// </summary>
    void Awake() {
        m_msgOnCloseHint        = new KMsgHandler0(OnCloseHint);
        m_msgOnCloseHint.SubscribeMsg("OnCloseHint");
        m_msgOnCloseHintError   = new KMsgHandler0(OnCloseHintError);
        m_msgOnCloseHintError.SubscribeMsg("OnCloseHintError");
        m_msgYesCallBack        = new KMsgHandler0(YesCallBack);
        m_msgYesCallBack.SubscribeMsg("YesCallBack");
        m_msgNoCallBack         = new KMsgHandler0(NoCallBack);
        m_msgNoCallBack.SubscribeMsg("NoCallBack");
    }

    /// <summary>
    /// Releases the four subscriptions made in Awake.
    /// </summary>
    void OnDestroy() {
        KMessageManager.UnSubscribeMsg(m_msgOnCloseHint);
        KMessageManager.UnSubscribeMsg(m_msgOnCloseHintError);
        KMessageManager.UnSubscribeMsg(m_msgYesCallBack);
        KMessageManager.UnSubscribeMsg(m_msgNoCallBack);
    }

    /// <summary>
    /// Hides only the four panels; the parked lists and the HUD text are left as they are.
    /// </summary>
    public void Reset() {
        m_hintBusy.SetActive(false);
        m_hint.SetActive(false);
        m_hintError.SetActive(false);
        m_hintQuestion.SetActive(false);
    }

    /// <summary>
    /// The label is rewritten even when hiding, and the default eInvalidID empties it, so
    /// ShowBusy(false) also clears any old busy text.
    /// </summary>
    public void ShowBusy(bool _isBusy, KLocalizeManager.EMsgID _eMsgID = KLocalizeManager.EMsgID.eInvalidID) {

        m_hintBusy.SetActive(_isBusy);
        if ( _eMsgID == KLocalizeManager.EMsgID.eInvalidID ) {
            m_busyLabel.text = string.Empty;
        }
        else {
            m_busyLabel.text = KLocalizeManager.GetLocalizeText(_eMsgID);
        }
    }

    // HUD
    public void ShowHUDHint(KLocalizeManager.EMsgID _eMsgID, Color _clr) {

        // Uses 1.0 as the third HUDText.Add argument, the same value as the default _t of the
        // string overload.
        m_hudText.Add(KLocalizeManager.GetLocalizeText(_eMsgID), _clr, 1.0f);
    }

    /// <summary>
    /// When _useLocalize is true, _hintMsg is a table key and not display text; an unknown key
    /// shows the lookup's placeholder string.
    /// </summary>
    public void ShowHUDHint(string _hintMsg, Color _clr, float _t = 1.0f, bool _useLocalize = false) {

        if ( _useLocalize ) {
            m_hudText.Add(KLocalizeManager.GetLocalizeText(_hintMsg), _clr, _t);
        }
        else {
            m_hudText.Add(_hintMsg, _clr, _t);
        }
    }

    // HUD2
    public void ShowHUDHint2(string _hintMsg, bool _useLocalize = false) {

        if ( _useLocalize ) {
            m_hudText2.ShowHudText( KLocalizeManager.GetLocalizeText(_hintMsg) );
        }
        else {
            m_hudText2.ShowHudText(_hintMsg);
        }
    }
    
    public void ShowHint(KLocalizeManager.EMsgID _eMsgID) {
        m_hintLabel.text = KLocalizeManager.GetLocalizeText(_eMsgID);
        m_hint.SetActive(true);
    }

    public void ShowHint(string _hintMsg) {
        m_hintLabel.text = _hintMsg;
        m_hint.SetActive(true);
    }

    public void ShowError(string _errorMsg) {
        m_errorLabel.text = _errorMsg;
        m_hintError.SetActive(true);
    }

    public void ShowError(KLocalizeManager.EMsgID _eMsgID) {
        ShowError( KLocalizeManager.GetLocalizeText(_eMsgID) );
    }

    /// <summary>
    /// The object is hidden at once and comes back only through one of the close handlers.
    /// </summary>
    public void AddStackGameObject(GameObject _go) {
        _go.SetActive(false);
        m_stackGOList.Add(_go);
    }

    public void AddCallbackMsg(string _msg) {
        m_callbackMsgList.Add(_msg);
    }

    /// <summary>
    /// During the login state the parked objects stay hidden and the messages are dropped, because
    /// both lists are cleared whatever the state.
    /// </summary>
    private void OnCloseHint() {
        m_hint.SetActive(false);
        if ( KGameManager.Get().m_actGameState != KGameManager.Get().m_loginState ) {
            
            foreach (GameObject go in m_stackGOList) {
                go.SetActive(true);
            }
            foreach (string msg in m_callbackMsgList) {
                KMsg callbackMsg = new KMsg(msg);
                callbackMsg.Emit();
            }
        }
        // Clearing after the loops means each parked object and message is used by one close at
        // most.
        m_stackGOList.Clear();
        m_callbackMsgList.Clear();
    }

    /// <summary>
    /// Same rules as OnCloseHint, for the error panel.
    /// </summary>
    private void OnCloseHintError() {
        m_hintError.SetActive(false);
        if ( KGameManager.Get().m_actGameState != KGameManager.Get().m_loginState ) {

            foreach (GameObject go in m_stackGOList) {
                go.SetActive(true);
            }
            foreach (string msg in m_callbackMsgList) {
                KMsg callbackMsg = new KMsg(msg);
                callbackMsg.Emit();
            }
        }
        m_stackGOList.Clear();
        m_callbackMsgList.Clear();
    }

    /*
     * Question
    */
    public void ShowQuestion(KLocalizeManager.EMsgID _eMsgID) {
        m_questDescLabel.text = KLocalizeManager.GetLocalizeText(_eMsgID);
        m_hintQuestion.SetActive(true);
    }

    public void ShowQuestion(string _question) {
        m_questDescLabel.text = _question;
        m_hintQuestion.SetActive(true);
    }

    /// <summary>
    /// Not subscribed itself; it runs only through YesCallBack and NoCallBack.
    /// </summary>
    private void OnCloseQuestion() {
        m_hintQuestion.SetActive(false);
        if ( KGameManager.Get().m_actGameState != KGameManager.Get().m_loginState ) {

            foreach (GameObject go in m_stackGOList) {
                go.SetActive(true);
            }
            foreach (string msg in m_callbackMsgList) {
                KMsg callbackMsg = new KMsg(msg);
                callbackMsg.Emit();
            }
        }
        m_stackGOList.Clear();
        m_callbackMsgList.Clear();
    }

    /// <summary>
    /// The panel closes and the parked lists are emptied before the target method runs, so anything
    /// the target parks waits for the next close.
    /// </summary>
    private void YesCallBack() {
        OnCloseQuestion();

        if ( m_yesCallBack.Length != 0 ) {
            // DontRequireReceiver keeps SendMessage from raising an error when m_callBackGO has no
            // method with that name.
            m_callBackGO.SendMessage(m_yesCallBack, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void NoCallBack() {
        OnCloseQuestion();

        if ( m_noCallBack.Length != 0 ) {
            m_callBackGO.SendMessage(m_noCallBack, null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
