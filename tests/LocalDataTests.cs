/*
 * Checks that KDBUserInfo creates a settings file for the run, fills it with defaults and one
 * server entry, and returns every value written through its setters when a second instance opens
 * the same file. The constructor registers a KGameManager with a configured KPlatform before any
 * KDBUserInfo is made, because the path and the default server come from that platform. Dispose
 * deletes the file afterwards. Each test builds its instances through OpenUserInfo, which calls
 * InitDBUserInfo straight after adding the component.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// The local settings database (persistentDataPath/UserCfg4 + suffix), written and read back
/// through KDBUserInfo's own methods over the SQLite stand-in.
/// </summary>
public class LocalDataTests : IDisposable
{
    /// <summary>
    /// The platform whose suffix, IP and port the user-info code reads; it is kept so the expected
    /// file path is built from the same suffix.
    /// </summary>
    private readonly KPlatform m_platform;
    private readonly string m_dbPath;

    public LocalDataTests()
    {
        // KDBUserInfo reaches the platform settings through KGameManager.Get(); the manager's
        // Awake (the whole game start-up) is not run, only its instance is registered.
        m_platform = new GameObject("Platform").AddComponent<KPlatform>();
        m_platform.m_ePlatform = KPlatform.EPlatform.ePC;
        // A fresh GUID suffix gives each test instance its own file name, so a new instance starts
        // from an empty database and tests never see each other's data.
        m_platform.m_userCfgSuffix = "_test_" + Guid.NewGuid().ToString("N");
        m_platform.m_defaultIP = "10.0.0.7";
        m_platform.m_defaultPort = "12809";

        // GetUninitializedObject builds the manager without running a constructor or field
        // initialisers, and only m_platform is set on it, so the code under test may use nothing
        // else of the manager.
        KGameManager gameMgr = (KGameManager)FormatterServices.GetUninitializedObject(typeof(KGameManager));
        gameMgr.m_platform = m_platform;
        // Setting the private static m_self makes KGameManager.Get() return this object; this has
        // to happen before OpenUserInfo, which reaches the platform through Get().
        typeof(KGameManager).GetField("m_self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, gameMgr);

        // The folder may not exist in the test environment; CreateDirectory does nothing when it
        // already does.
        Directory.CreateDirectory(Application.persistentDataPath);
        // This has to match the path KDBUserInfo builds, because the first test checks File.Exists
        // on it and Dispose deletes it.
        m_dbPath = Application.persistentDataPath + "/UserCfg4" + m_platform.m_userCfgSuffix;
    }

    public void Dispose()
    {
        // An IOException is swallowed so that a file still held open does not fail the run;
        // File.Delete does not throw for a missing file.
        try { File.Delete(m_dbPath); } catch (IOException) { }
    }

    private static KDBUserInfo OpenUserInfo()
    {
        KDBUserInfo userInfo = new GameObject("DBUserInfo").AddComponent<KDBUserInfo>();
        userInfo.InitDBUserInfo();
        return userInfo;
    }

    [Fact]
    public void NewDatabaseHoldsDefaultConfigAndServer()
    {
        KDBUserInfo userInfo = OpenUserInfo();

        Assert.True(File.Exists(m_dbPath));
        // These are the values of a newly created file: server index 0, an empty GUID, horizontal
        // slider 1 and double touch off.
        Assert.Equal(0, userInfo.GetLastSelectServer());
        Assert.Equal(string.Empty, userInfo.GettLastLoginGUID());
        Assert.Equal(1f, userInfo.GetSliderH());
        Assert.False(userInfo.GetDoubleTouch());

        // Straight after init the list already holds one entry and the flag asks for an update;
        // ReadServerList reloads it and still yields one server, named "A", built from the
        // platform's default IP and port with status "0".
        Assert.Single(userInfo.m_dbServerList);
        Assert.True(userInfo.m_needUpdateServerList);
        userInfo.ReadServerList();
        KDBServerItem server = Assert.Single(userInfo.m_dbServerList);
        Assert.Equal("A", server.m_name);
        Assert.Equal("10.0.0.7", server.m_ip);
        Assert.Equal("12809", server.m_port);
        Assert.Equal("0", server.m_status);
    }

    [Fact]
    public void SettingsAndServerListSurviveReopening()
    {
        KDBUserInfo first = OpenUserInfo();
        // Every setter gets a value other than its default, so a getter that fell back to its
        // default would fail the asserts on the second instance.
        first.SetLastSelectServer(1);
        first.SetLastLoginGUID("0123456789abcdef");
        first.SetServerListVer(7);
        first.SetResolution("1280x720");
        first.SetLanguage("EN");
        first.SetBackgroundMusicVolume(0.25f);
        first.SetSoundEffectVolume(0.75f);
        first.SetSliderH(0.5f);
        first.SetSliderV(2f);
        first.SetDoubleTouch(true);

        KDBServerItem extra = new KDBServerItem();
        extra.m_name = "B";
        extra.m_ip = "10.0.0.8";
        extra.m_port = "12810";
        extra.m_status = "1";
        first.m_dbServerList.Add(extra);
        // WriteServerList stores the in-memory list, now the default entry followed by "B", so the
        // reopened instance can be checked for both entries in that order.
        first.WriteServerList();

        // A second KDBUserInfo finds the file and reads the server list from it.
        KDBUserInfo second = OpenUserInfo();
        Assert.Equal(2, second.m_dbServerList.Count);
        Assert.Equal("A", second.m_dbServerList[0].m_name);
        Assert.Equal("B", second.m_dbServerList[1].m_name);
        Assert.Equal("10.0.0.8", second.m_dbServerList[1].m_ip);
        Assert.Equal("12810", second.m_dbServerList[1].m_port);
        Assert.Equal("1", second.m_dbServerList[1].m_status);

        Assert.Equal(1, second.GetLastSelectServer());
        Assert.Equal("0123456789abcdef", second.GettLastLoginGUID());
        Assert.Equal(7, second.GetServerListVer());
        Assert.Equal("1280x720", second.GetResolution());
        Assert.Equal("EN", second.GetLanguage());
        Assert.Equal(0.25f, second.GetBackgroundMusicVolume());
        Assert.Equal(0.75f, second.GetSoundEffectVolume());
        Assert.Equal(0.5f, second.GetSliderH());
        Assert.Equal(2f, second.GetSliderV());
        Assert.True(second.GetDoubleTouch());
    }
}
