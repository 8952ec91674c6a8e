using UnityEngine;
using ElnoRa;

/// <summary>
/// The build's platform settings (inspector values) and the platform glue around login, accounts
/// and purchases. ePC logs in with the device GUID or the saved password
/// (KLoginState.OnLoginWithGuid); ePlatformRelease goes through KLoginState.OnAOSLogin and eUC
/// through the UC sign-in (OnUCLogin). A payment request goes to the Android billing service
/// through KNetworkService.PurchaseItem.
/// </summary>
public class KPlatform : MonoBehaviour
{
    public enum EPlatform
    {
        ePC = 0,
        ePlatformRelease,
        eUC,
    }

    public EPlatform    m_ePlatform = EPlatform.ePC;
    public int          m_version = 1;
    // Appended to the local settings database name, so builds can keep apart files.
    public string       m_userCfgSuffix = "";
    public string       m_defaultIP = "127.0.0.1";
    public string       m_defaultPort = "12809";
    // Queried once at start for the server list and latest version; empty means none.
    public string       m_updateURL = "";

    public void InitPlatform()
    {
        Debug.Log("KPlatform.InitPlatform() - " + m_ePlatform.ToString() + " version " + m_version.ToString());
    }

    /// <summary>
    /// The login button.
    /// </summary>
    public void OnSubmitLogin()
    {
        KLoginState loginState = KGameManager.Get().m_loginState;
        switch (m_ePlatform)
        {
            case EPlatform.ePlatformRelease:
                loginState.OnAOSLogin();
                break;
            case EPlatform.eUC:
                loginState.OnUCLogin();
                break;
            default:
                loginState.OnLoginWithGuid();
                break;
        }
    }

    /// <summary>
    /// A new user has picked a server after the login button opened the server list.
    /// </summary>
    public void OnBeginAutoLogin()
    {
        KLoginState loginState = KGameManager.Get().m_loginState;
        loginState.m_autoLogging = false;
        if (m_ePlatform == EPlatform.eUC)
        {
            loginState.OnLoginWithUC();
        }
        else
        {
            loginState.OnLoginWithGuid();
        }
    }

    // The login state has already shown the error; no platform account to reset.
    public void OnLoginFailed()
    {
    }

    /// <summary>
    /// The account the server logged in becomes the current user: its id and name, kept in the
    /// local account list of this server (a name given with a password is a named account).
    /// </summary>
    public void OnLoginSuccess(DBResponseMessage _responseMsg)
    {
        Debug.Log("KPlatform.OnLoginSuccess() - " + m_ePlatform.ToString());
        KDBUserInfo _dbUserInfo = KGameManager.Get().m_dbUserInfo;
        _dbUserInfo.m_userID = _responseMsg.userinfo.userid;
        _dbUserInfo.m_userName = _responseMsg.userinfo.username;
        _dbUserInfo.SetUserConfigName(KGameManager.Get().m_curSelectServer, _dbUserInfo.m_userID, _dbUserInfo.m_userName);
        if (KGameManager.Get().m_loginState.m_loggingWithPassword)
            _dbUserInfo.SetHasNameState(true);
    }

    // No platform account to bind the new in-game name to.
    public void CreateUserSucceed()
    {
    }

    public void CreateUserFailed()
    {
    }

    // No platform session to end; the entry state disconnects itself.
    public void Logout()
    {
    }

    public void OnOpenProfilePanel()
    {
    }

    /// <summary>
    /// Lets the store fill in the platform's prices (it only does so on Android).
    /// </summary>
    public void UpdateIAPUI()
    {
        KGameManager.GetGuiStorePanel().UpdateIAPUI();
    }

    /// <summary>
    /// The store's gold item: its product id goes to the billing service.
    /// </summary>
    public void OnSubmitPay(int _buyIdx)
    {
        KGameManager.Get().m_networkService.PurchaseItem(GameClient.PurchasedManager.instance.GetPosIapID(_buyIdx));
    }

    /// <summary>
    /// After the server credited a purchase: type 0 is gold, any other type diamonds.
    /// </summary>
    public void OnPurchaseHint(int _typeID, int _buyGold, int _bonusGold)
    {
        string msgID = (_typeID == 0) ? "ePurchaseGoldOK" : "ePurchaseDiamondOK";
        string hint = string.Format(KLocalizeManager.GetLocalizeText(msgID), _buyGold, _bonusGold);
        KGameManager.Get().m_hintService.ShowHUDHint(hint, Color.yellow, 3.0f);
    }
}
