/*
 * Shows one vehicle from a configured set at a time in response to the ShowVehicle message: Awake
 * indexes the entries by name, and each message hides the current vehicle and activates the named
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
using GameClient;

[System.Serializable]
public class KVehicleInfo
{
    public string m_vehicleName;
    public GameObject m_vehicle;
}
public class KShowVehicle : MonoBehaviour 
{
    public KVehicleInfo[] m_showVehicles;
    public GameObject m_curShowVehicle;
    Dictionary<string, KVehicleInfo> m_mapVehicle = new Dictionary<string,KVehicleInfo>();

    KMsgHandler1<string> m_msgShowVehicle;
    void Awake()
    {
        m_msgShowVehicle = new KMsgHandler1<string>(ShowVehicle);
        m_msgShowVehicle.SubscribeMsg("ShowVehicle");

        for (int i = 0; i != m_showVehicles.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so each vehicle name must be unique.
            m_mapVehicle.Add(m_showVehicles[i].m_vehicleName, m_showVehicles[i]);
        }
    }
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgShowVehicle);
    }
    void ShowVehicle(string _vehicleName)
    {
        m_curShowVehicle.SetActive(false);
        // An unknown name throws KeyNotFoundException after the current vehicle has already been
        // hidden.
        KVehicleInfo vehicleInfo = m_mapVehicle[_vehicleName];
        m_curShowVehicle = vehicleInfo.m_vehicle;
        m_curShowVehicle.SetActive(true);
        
    }
}
