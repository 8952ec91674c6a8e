/*
 * Lottery screen. InitPanel must run first to subscribe to the choose, server-reply and play-again
 * messages. Choosing a box checks the free-draw flag or the 2000-ore cost and asks the hint
 * service to confirm; confirming locks all boxes and sends the request. The server reply stores
 * the won ammo and starts the chosen box's animation. When the animation ends, the box calls
 * ShowLotteryResult, and only then is the ammo added to the user's data. Reset, also triggered by
 * the "LotteryAgain" message, hides the result and restores every box.
 */
using UnityEngine;

public class KGuiLotteryPanel : MonoBehaviour 
{
    public KGuiDynamicPanel m_guiDynPanel;
    public KGuiLotteryItem[] m_lotteryItemGroup;
    public KGuiLotteryItem m_chooseLotteryItem;
    private KMsgHandler1<int> m_msgOnChooseLottery;
    private KMsgHandler3<bool, string, int> m_msgUserLotteryInvoke;

    private string m_ammoID;
    private int m_ammoCount;
    public UILabel m_ammoNameLabel;
    public UILabel m_ammoCountLabel;
    public UISprite m_ammoIcon;
    public GameObject m_resetBtnGO;
    public UILabel m_resetBtnDescLabel;

    private KMsgHandler0 m_msgLotteryAgain;

    private KHintService m_hintService;
    public AudioSource m_cheerSnd;

    //==========================================================
    public void InitPanel()
    {
        m_guiDynPanel.InitDynamicPanel();
        m_msgOnChooseLottery = new KMsgHandler1<int>(OnChooseLottery);
        m_msgOnChooseLottery.SubscribeMsg("OnChooseLottery");
        //-----
        m_msgUserLotteryInvoke = new KMsgHandler3<bool, string, int>(UserLotteryInvoke);
        m_msgUserLotteryInvoke.SubscribeMsg("UserLotteryInvoke");
        //-----
        m_msgLotteryAgain = new KMsgHandler0(Reset);
        m_msgLotteryAgain.SubscribeMsg("LotteryAgain");

        m_hintService = KGameManager.Get().m_hintService;
    }

	//==========================================================
    public void Reset()
    {
        m_ammoNameLabel.gameObject.SetActive(false);
        m_ammoCountLabel.gameObject.SetActive(false);
        m_ammoIcon.gameObject.SetActive(false);
        for (int index = 0; index != m_lotteryItemGroup.Length; ++index)
            m_lotteryItemGroup[index].Reset();
    }

	//==========================================================
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnChooseLottery);
        KMessageManager.UnSubscribeMsg(m_msgUserLotteryInvoke);
        KMessageManager.UnSubscribeMsg(m_msgLotteryAgain);
    }

    //==========================================================
    private void OnChooseLottery(int _idx)
    {
        // _idx is 1-based: an _idx of 1 selects the first element of m_lotteryItemGroup.
        m_chooseLotteryItem = m_lotteryItemGroup[_idx - 1];
        if (KGameManager.Get().m_dbUserInfo.m_freeLotteryFlag == 1)
            m_hintService.ShowQuestion(KLocalizeManager.EMsgID.eDesc_LotteryFree);
        else
        {
            // A paid draw needs at least 2000 ore. With less, an error is shown and the method
            // returns before the confirm callbacks are set.
            if (KGameManager.Get().m_dbUserInfo.m_ore.EncryptVar < 2000)
            {
                m_hintService.AddStackGameObject(gameObject);
                m_hintService.ShowError(KLocalizeManager.EMsgID.eDesc_NotEnough2000Ore);
                return;
            }
            m_hintService.ShowQuestion(KLocalizeManager.EMsgID.eDesc_LotteryPay);
        }

        // The callback strings match the method names ConfirmLottery and CancelLottery on this
        // GameObject, so keep them the same when renaming either method.
        m_hintService.AddStackGameObject(gameObject);
        m_hintService.m_callBackGO = gameObject;
        m_hintService.m_yesCallBack = "ConfirmLottery";
        m_hintService.m_noCallBack = "CancelLottery";
    }

    //==========================================================
    private void ConfirmLottery()
    {
        // Disabling every box's collider stops a second choice while the request is pending. Reset
        // enables the colliders again.
        for (int index = 0; index != m_lotteryItemGroup.Length; ++index)
            m_lotteryItemGroup[index].m_clder.enabled = false;

        GameClient.NetworkHelper.UserLottery(KGameManager.Get().m_dbUserInfo.m_freeLotteryFlag);
        KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    }

    //==========================================================
    private void CancelLottery()
    {
    }

	//==========================================================
    public void ShowLotteryResult()
    {
        m_resetBtnGO.SetActive(true);
        KDBAmmo dbAmmo = KGameManager.Get().m_dbUserInfo.GetAmmoByID(m_ammoID);
        // The prize is credited only here, after the animation ends, using the ID and count stored
        // by UserLotteryInvoke.
        dbAmmo.m_quantity.EncryptVar += m_ammoCount;
        m_chooseLotteryItem.ShowLotteryAmmo(dbAmmo);
        m_ammoNameLabel.gameObject.SetActive(true);
        m_ammoNameLabel.text = dbAmmo.GetLocalizeText();
        m_ammoCountLabel.gameObject.SetActive(true);
        m_ammoCountLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Count) + ":  " + m_ammoCount.ToString();
        m_ammoIcon.gameObject.SetActive(true);
        m_ammoIcon.spriteName = "ammo_" + dbAmmo.m_ammoName;
        m_cheerSnd.PlayOneShot(m_cheerSnd.clip, KGameManager.GetGuiPlayerSetting().m_sndEffectVol);
    }

    //==========================================================
    private void UserLotteryInvoke(bool _isOK, string _ammoID, int _ammoCount)
    {
        KGameManager.Get().m_hintService.ShowBusy(false, KLocalizeManager.EMsgID.eInvalidID);
        if (_isOK)
        {
            m_ammoID = _ammoID;
            m_ammoCount = _ammoCount;
            // The reset button stays hidden while the box animates and reappears in
            // ShowLotteryResult.
            m_chooseLotteryItem.StartAnim();
            m_resetBtnGO.SetActive(false);
            // A free draw clears the flag and relabels the reset button. A paid draw subtracts
            // 2000 ore locally, matching the check in OnChooseLottery.
            if (KGameManager.Get().m_dbUserInfo.m_freeLotteryFlag == 1)
            {
                KGameManager.Get().m_dbUserInfo.m_freeLotteryFlag = 0;
                m_resetBtnDescLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_LotteryAgain);
            }
            else
            {
                KGameManager.Get().m_dbUserInfo.ModifyOre(-2000);
            }
        }
        else
        {
            KGameManager.Get().m_hintService.AddStackGameObject(gameObject);
            KGameManager.Get().m_hintService.ShowError(KLocalizeManager.EMsgID.eDesc_LotteryFailed);
            // On failure, Reset re-enables the boxes so the player can pick again.
            Reset();
        }
    }
}
