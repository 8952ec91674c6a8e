/*
 * Settings panel that loads the player's saved options from the game manager's user info, adapts
 * its controls to desktop or mobile, and applies changes to shadows, full screen, resolution,
 * audio volume, language, auto fire and AI proxy. InitPanel reads stored slider, language and
 * volume values and sets the platform flags. Start then subscribes message handlers for the
 * buttons and builds the resolution list from the system list, the current size, an optional half
 * size and any saved entry. Toggle messages flip a checkmark sprite together with the matching
 * game state, and SavePlayerSetting writes sliders, volumes and language back. OnDestroy removes
 * the panel from the shared UI list and unsubscribes each handler added in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KGuiPlayerSetting : MonoBehaviour
{
    public GameObject m_uiGO;
    /// <summary>
    /// User info record from the game manager. InitPanel and Start read it, and SavePlayerSetting
    /// and OnSelectionChange write it, so InitPanel has to run before Start.
    /// </summary>
    KDBUserInfo m_dbUserInfo;

    public KLocalizeManager.ELanguage m_selLanguage = KLocalizeManager.ELanguage.eCN;

    public bool m_isMobile = false;	// is mobile or PC?
    public bool m_useTouch;

    public bool m_useKeyBoard = false;

    public bool m_showTouchUI = false;
    public float m_worldUIScale = 1.0f;

    public bool m_showHalfResolution = false;
    public bool m_useAutoFire = true;

    public bool m_useAIProxy = false;
    public float m_musicVol = 1.0f;
    public float m_sndEffectVol = 1.0f;

    /// <summary>
    /// Label of the resolution currently applied, such as "1920x1080". It stays empty until Start
    /// picks one, and while it is empty OnSelectionChange ignores every selection.
    /// </summary>
    string m_selItem = string.Empty;
    /// <summary>
    /// Maps each popup label in width-x-height form to the Resolution it applies. The keys are also
    /// the popup's items.
    /// </summary>
    Dictionary<string, Resolution> m_mapResolution = new Dictionary<string, Resolution>();

    public UISprite m_shadowFlagSprite = null;
    public UISprite m_fullScreenFlagSprite = null;
    public UISprite m_doubleTouchSprite = null;
    public UISprite m_autoFireSprite = null;
    public UISprite m_aiProxySprite = null;

    public UIPopupList m_uiPopupList = null;
    public UISlider m_backGroundMusicSlider = null;
    public UISlider m_sndEffectVolSlider = null;
    public UIPopupList m_uiLanguagePopupList = null;

    KMsgHandler0 m_onSwitchShadow;
    KMsgHandler0 m_onSwitchFullScreen;

    KMsgHandler0 m_onSwitchTouchUI;
    KMsgHandler0 m_onSwitchAutoFire;
    KMsgHandler0 m_onSwitchAIProxy;
    /// <summary>
    /// Label for half the screen size. Start sets it only when m_showHalfResolution is true, and
    /// OnCheckHighResolution selects it.
    /// </summary>
    string m_halfResolutionItem = null;

    /// <summary>
    /// Largest width and largest height seen while building the list. They are tracked separately,
    /// so they may come from different entries.
    /// </summary>
    public int m_maxScnWidth;
    public int m_maxScnHeight;

    public UISlider m_sliderH = null;
    public UISlider m_sliderV = null;

    KMsgHandler0 m_msgOpenBBS;

    public GameObject m_btnDenote;

    KMsgHandler1<string> m_msgOpenDonateURL;

    // init panel
    public void InitPanel()
    {
        // Registers the panel's root object in the shared UI list; OnDestroy removes it again.
        KGameManager.Get().m_sharedUIList.Add(m_uiGO);

        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;

        // The donate button is shown only on Android and hidden on every other platform.
        if (m_btnDenote != null)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                m_btnDenote.SetActive(false);
            }
            else
            {
                m_btnDenote.SetActive(true);
            }
        }


        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;

        m_sliderH.sliderValue = m_dbUserInfo.GetSliderH();
        m_sliderV.sliderValue = m_dbUserInfo.GetSliderV();

        // An empty stored language means none was saved, so the popup falls back to the
        // localization manager's current language.
        string language = m_dbUserInfo.GetLanguage();
        if (language.Length > 0)
        {
            m_uiLanguagePopupList.selection = language;
        }
        else
        {
            m_uiLanguagePopupList.selection = KLocalizeManager.GetCurrentLanguage();
        }


        m_musicVol = m_dbUserInfo.GetBackgroundMusicVolume();
        m_backGroundMusicSlider.sliderValue = m_musicVol;

        m_sndEffectVol = m_dbUserInfo.GetSoundEffectVolume();
        m_sndEffectVolSlider.sliderValue = m_sndEffectVol;

        // Platforms outside both case groups leave these flags at their field defaults.
        switch (Application.platform)
        {
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                {
                    m_useKeyBoard = true;

                    // Desktop platforms get keyboard input and disabled sensitivity sliders.
                    // Mobile platforms below turn the sliders on and enable the half-resolution
                    // option.
                    this.m_sliderH.enabled = false;
                    this.m_sliderV.enabled = false;

                    m_isMobile = false;

                    {
                        m_uiPopupList.textScale = 0.75f;
                        m_uiLanguagePopupList.textScale = 1;
                    }

                    m_showTouchUI = true;
                    m_isMobile = true;
                    break;
                }

            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                {
                    m_useTouch = true;
                    m_showTouchUI = true;
                    m_showHalfResolution = true;

                    this.m_sliderH.enabled = true;
                    this.m_sliderV.enabled = true;


                    m_isMobile = true;

                    m_uiPopupList.textScale = 1.5f;
                    m_uiLanguagePopupList.textScale = 1.5f;
                    break;
                }

        }
    }

    //////////////////////////////////////////////////////////////////////////
    void Start()
    {
        this.m_onSwitchShadow = new KMsgHandler0(this.OnSwitchShadow);
        this.m_onSwitchShadow.SubscribeMsg("OnSwitchShadow");

        this.m_onSwitchFullScreen = new KMsgHandler0(this.OnSwitchFullScreen);
        this.m_onSwitchFullScreen.SubscribeMsg("OnSwitchFullScreen");


        // The checkmarks start from the live quality level and full-screen state, not from saved
        // settings.
        m_shadowFlagSprite.enabled = IsShadowOn();
        m_fullScreenFlagSprite.enabled = Screen.fullScreen;

        this.m_onSwitchTouchUI = new KMsgHandler0(this.OnSwitchTouchUI);
        this.m_onSwitchTouchUI.SubscribeMsg("OnSwitchTouchUI");


        this.m_onSwitchAutoFire = new KMsgHandler0(this.OnSwitchAutoFire);
        this.m_onSwitchAutoFire.SubscribeMsg("OnSwitchAutoFire");

        this.m_onSwitchAIProxy = new KMsgHandler0(this.OnSwitchAIProxy);
        this.m_onSwitchAIProxy.SubscribeMsg("OnSwitchAIProxy");

        this.m_msgOpenBBS = new KMsgHandler0(new KMsgHandler0.Func(this.OpenBBS));
        this.m_msgOpenBBS.SubscribeMsg("OpenBBS");
        this.m_msgOpenDonateURL = new KMsgHandler1<string>(new KMsgHandler1<string>.Func(this.OpenDonateURL));
        this.m_msgOpenDonateURL.SubscribeMsg("OpenDonateURL");

        m_uiPopupList.items.Clear();

        for (int i = 0; i != Screen.resolutions.Length; ++i)
        {
            Resolution res = Screen.resolutions[i];

            // Each Screen.resolutions entry becomes a label such as "1920x1080".
            string item = res.width.ToString() + "x" + res.height.ToString();
            // A width and height listed again at another refresh rate is skipped, so the first
            // entry for that size is kept.
            if (m_mapResolution.ContainsKey(item))
            {
                continue;
            }
            m_uiPopupList.items.Add(item);

            m_mapResolution.Add(item, res);


            if (m_maxScnWidth < res.width)
            {
                m_maxScnWidth = res.width;
            }
            if (m_maxScnHeight < res.height)
            {
                m_maxScnHeight = res.height;
            }
        }
        {
            // The current window size is added if the system list lacks it, so the popup can show
            // the size in use. For example, a windowed 1280x700 gets its own entry.
            string name = Screen.width.ToString() + "x" + Screen.height.ToString();
            if (!m_mapResolution.ContainsKey(name))
            {
                Resolution res = new Resolution();
                res.width = Screen.width;
                res.height = Screen.height;
                m_mapResolution.Add(name, res);

                m_uiPopupList.items.Add(name);

                if (m_maxScnWidth < res.width)
                {
                    m_maxScnWidth = res.width;
                }
                if (m_maxScnHeight < res.height)
                {
                    m_maxScnHeight = res.height;
                }
            }

            // The selection is set before m_selItem is filled, so a selection callback raised here
            // finds m_selItem empty, and OnSelectionChange applies nothing.
            m_uiPopupList.selection = name;
            m_selItem = name;
        }

        // On mobile a half-size entry is offered. A 1920x1080 screen adds "960x540", and integer
        // division rounds odd sizes down.
        if (m_showHalfResolution)
        {
            Resolution res = new Resolution();
            res.width = Screen.width / 2;
            res.height = Screen.height / 2;

            m_halfResolutionItem = res.width.ToString() + "x" + res.height.ToString();
            if (!m_mapResolution.ContainsKey(m_halfResolutionItem))
            {
                m_mapResolution.Add(m_halfResolutionItem, res);
                m_uiPopupList.items.Add(m_halfResolutionItem);
            }
        }

        {
            // A saved resolution overrides the current size as the selection. If it is not in the
            // list, it is parsed back from its label: "1280x720" splits on 'x' into 1280 and 720
            // and is added as a new entry.
            string resolution = m_dbUserInfo.GetResolution();
            if (resolution != string.Empty)
            {
                if (!this.m_mapResolution.ContainsKey(resolution))
                {
                    string[] arr = resolution.Split('x');
                    Resolution res = new Resolution();
                    res.width = int.Parse(arr[0]);
                    res.height = int.Parse(arr[1]);

                    m_mapResolution.Add(resolution, res);
                    m_uiPopupList.items.Add(resolution);
                }

                m_uiPopupList.selection = resolution;
                m_selItem = resolution;
            }
        }

        UpdateWorldUIScale();
    }

    //////////////////////////////////////////////////////////////////////////
    void OnDestroy()
    {
        KGameManager.Get().m_sharedUIList.Remove(m_uiGO);

        KMessageManager.UnSubscribeMsg(this.m_onSwitchShadow);
        KMessageManager.UnSubscribeMsg(this.m_onSwitchFullScreen);

        KMessageManager.UnSubscribeMsg(this.m_onSwitchTouchUI);
        KMessageManager.UnSubscribeMsg(this.m_onSwitchAutoFire);
        KMessageManager.UnSubscribeMsg(this.m_onSwitchAIProxy);

        KMessageManager.UnSubscribeMsg(this.m_msgOpenBBS);
        KMessageManager.UnSubscribeMsg(this.m_msgOpenDonateURL);
    }

    //////////////////////////////////////////////////////////////////////////
    public void SavePlayerSetting()
    {
        // Writes the sliders, volumes and language. The resolution is stored separately when
        // chosen in OnSelectionChange, and shadow and full-screen state are not written here.
        m_dbUserInfo.SetSliderH(m_sliderH.sliderValue);
        m_dbUserInfo.SetSliderV(m_sliderV.sliderValue);

        // save sound
        m_dbUserInfo.SetBackgroundMusicVolume(m_musicVol);
        m_dbUserInfo.SetSoundEffectVolume(m_sndEffectVol);

        m_dbUserInfo.SetLanguage(m_uiLanguagePopupList.selection);
    }

    //////////////////////////////////////////////////////////////////////////
    public bool IsShadowOn()
    {
        // Only the Good quality level counts as shadows on; Simple and every other level report
        // off.
        if (QualitySettings.GetQualityLevel() == (int)QualityLevel.Good)
        {
            return true;
        }
        else if (QualitySettings.GetQualityLevel() == (int)QualityLevel.Simple)
        {
            return false;
        }
        return false;
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSwitchShadow()
    {
        // Toggles between the Good and Simple quality levels and keeps the checkmark in step. From
        // any level other than Good it switches to Good.
        bool isOpen = IsShadowOn();
        if (!isOpen)
        {
            QualitySettings.SetQualityLevel((int)QualityLevel.Good);

            m_shadowFlagSprite.enabled = true;
        }
        else
        {
            QualitySettings.SetQualityLevel((int)QualityLevel.Simple);

            m_shadowFlagSprite.enabled = false;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSwitchTouchUI()
    {
        // Only flips the checkmark sprite; no other state changes here.
        m_doubleTouchSprite.enabled = !m_doubleTouchSprite.enabled;
    }

    public void OnSwitchAutoFire()
    {
        // While the AI proxy is active, auto fire stays locked on, so this toggle is ignored.
        if (m_useAIProxy)
        {
            return;
        }

        m_autoFireSprite.enabled = !m_autoFireSprite.enabled;
        m_useAutoFire = !m_useAutoFire;

        // Turning auto fire on stores the flag in user info and updates the combat UI. When the
        // local player's unit and its fire control component exist, it also prepares that
        // component to fire automatically.
        if (m_useAutoFire)
        {
            KGameManager.Get().m_dbUserInfo.SetState(KDBUserInfo.EUserState.eUseAutoFire);
            KGameManager.GetGuiCombatUser().SetAutoFireState(true);

            KCombatState combat = KGameManager.Get().m_combatState;
            if (combat.m_localPI != null && combat.m_localPI.m_unit != null && combat.m_localPI.m_unit.m_fireCtlSysCpt != null)
            {
                combat.m_localPI.m_unit.m_fireCtlSysCpt.PrepareAutoFire();
            }
        }
        else
        {
            KGameManager.Get().m_dbUserInfo.ClearState(KDBUserInfo.EUserState.eUseAutoFire);
            KGameManager.GetGuiCombatUser().SetAutoFireState(false);
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public void UpdateAutoFireUI(bool _useAutoFire)
    {
        // Sets auto fire to a given value rather than toggling it. Unlike OnSwitchAutoFire, it
        // does not prepare the unit's fire control.
        m_autoFireSprite.enabled = _useAutoFire;
        m_useAutoFire = _useAutoFire;

        if (m_useAutoFire)
        {
            KGameManager.Get().m_dbUserInfo.SetState(KDBUserInfo.EUserState.eUseAutoFire);
            KGameManager.GetGuiCombatUser().SetAutoFireState(true);
        }
        else
        {
            KGameManager.Get().m_dbUserInfo.ClearState(KDBUserInfo.EUserState.eUseAutoFire);
            KGameManager.GetGuiCombatUser().SetAutoFireState(false);
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public void OnSwitchAIProxy()
    {
        // Refused with a red HUD hint while the active state is combat in offline play mode.
        if (KGameManager.Get().m_actGameState == KGameManager.Get().m_combatState && KGameManager.Get().m_combatState.m_ePlayMode == KCombatState.EPlayMode.eOfflineGame)
        {
            KGameManager.Get().m_hintService.ShowHUDHint(KLocalizeManager.EMsgID.eDesc_CannotWorkUnderOfflineMode, Color.red);
            return;
        }

        m_aiProxySprite.enabled = !m_aiProxySprite.enabled;
        m_useAIProxy = !m_useAIProxy;

        // Enabling the proxy also forces auto fire on; disabling it leaves auto fire as it is.
        if (m_useAIProxy)
        {
            UpdateAutoFireUI(true);
        }

        KPlayerInfo pi = KGameManager.Get().m_combatState.m_localPI;
        // The local unit is registered or unregistered to match the new flag, unless the unit is
        // missing or in its countdown-destroy state.
        if (pi != null && pi.m_unit != null && pi.m_unit.m_eUnitState != KUnit.EUnitState.eCountdownDestory)
        {
            if (KGameManager.GetGuiPlayerSetting().m_useAIProxy)
            {
                pi.m_unit.RegisterUnit();
            }
            else
            {
                pi.m_unit.UnRegisterUnit();
            }
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public void UpdateAIProxyUI( bool _useAIProxy )
    {
        // Sets only the proxy checkmark and flag, without registering the unit or touching auto
        // fire.
        m_aiProxySprite.enabled = _useAIProxy;
        m_useAIProxy = _useAIProxy;
    }

    //////////////////////////////////////////////////////////////////////////
    void OnBackGroundMusicChange(float _val)
    {
        // Slider callbacks only cache the volume; SavePlayerSetting persists it.
        m_musicVol = _val;
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSoundEffectChange(float _val)
    {
        m_sndEffectVol = _val;
    }

    //////////////////////////////////////////////////////////////////////////
    public void OnCheckHighResolution()
    {
        // On mobile, screens at least 2000 pixels wide move the popup selection and m_selItem to
        // the half-size entry. For example, a 2560x1440 screen selects "1280x720".
        if (m_showHalfResolution)
        {
            if (Screen.width >= 2000)
            {
                m_uiPopupList.selection = m_halfResolutionItem;
                m_selItem = m_halfResolutionItem;
            }
        }
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSelectionChange(string _item)
    {
        // Ignores selections made before Start has chosen an item and repeats of the applied item.
        // Otherwise the label, which must be a key of m_mapResolution, is looked up, saved to user
        // info and applied.
        if (m_selItem == string.Empty || m_selItem == _item)
        {
            return;
        }

        Resolution res = m_mapResolution[_item];

        m_dbUserInfo.SetResolution(_item);

        OnChangeResolution(res.width, res.height);

        m_selItem = _item;
    }

    //////////////////////////////////////////////////////////////////////////
    public void OnChangeResolution(int _width, int _height)
    {
        // Keeps the current full-screen mode and broadcasts OnUpdateUIScale with the new size so
        // listeners can rescale.
        Screen.SetResolution(_width, _height, Screen.fullScreen);
        KMsg2 msg = new KMsg2("OnUpdateUIScale", _width, _height);
        msg.Emit();
    }

    //////////////////////////////////////////////////////////////////////////
    public void ShowUI()
    {
        // Broadcasts the current screen size before showing the panel, so UI scale is refreshed
        // each time it opens.
        KMsg2 msg = new KMsg2("OnUpdateUIScale", Screen.width, Screen.height);
        msg.Emit();
        m_uiGO.SetActive(true);
    }

    //////////////////////////////////////////////////////////////////////////
    public void HideUI()
    {
        m_uiGO.SetActive(false);
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSwitchFullScreen()
    {
        // Flips the real full-screen mode and the checkmark together.
        Screen.fullScreen = !Screen.fullScreen;
        m_fullScreenFlagSprite.enabled = !m_fullScreenFlagSprite.enabled;
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSlideHChange(float _val)
    {
        // The horizontal coefficient equals the slider value.
        m_slideHCoef = _val;
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSlideVChange(float _val)
    {
        // The vertical coefficient is twice the slider value: 0.5 gives 1.0, and a full slider at
        // 1 gives 2, matching the field default.
        m_slideVCoef = 2.0f * _val;
    }

    public float m_slideHCoef = 1; // hor
    public float m_slideVCoef = 2; // ver

    //////////////////////////////////////////////////////////////////////////
    void OpenBBS()
    {
        
    }

    //////////////////////////////////////////////////////////////////////////
    void OpenDonateURL(string _url)
    {
        // Opens the URL carried by the OpenDonateURL message with the system handler.
        Application.OpenURL(_url);
    }

    //////////////////////////////////////////////////////////////////////////
    void OnSelectionLanguage(string _item) 
    {
        // After switching the language, each active localized label, select box and sprite under
        // the game manager's object refreshes itself, and then the login state does the same.
        KLocalizeManager.OnChangeLanguage(_item);
        KLocalizeLabel[] comps = KGameManager.Get().gameObject.GetComponentsInChildren<KLocalizeLabel>();
        for( int i = 0; i != comps.Length; ++i )
        {
            comps[i].UpdateLanguageUI();
        }

        KLocalizeSelect[] boxComps = KGameManager.Get().gameObject.GetComponentsInChildren<KLocalizeSelect>();
        for( int i = 0; i != boxComps.Length; ++i )
        {
            boxComps[i].UpdateLanguageUI();
        }

        KLocalizeSprite[] spriteComps = KGameManager.Get().gameObject.GetComponentsInChildren<KLocalizeSprite>();
        for( int i = 0; i != spriteComps.Length; ++i )
        {
            spriteComps[i].UpdateLanguageUI();
        }

        // update login UI
        KGameManager.Get().m_loginState.UpdateLanguageUI();
    }

    //////////////////////////////////////////////////////////////////////////
    void UpdateWorldUIScale()
    {
        // The world UI scale is fixed at 1 regardless of screen size.
        m_worldUIScale = 1;
    }
}
