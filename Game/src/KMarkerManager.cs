/*
 * Shows and hides marker objects when named messages arrive. Awake wraps each private show or hide
 * method in a KMsgHandler0 and subscribes it to a message of the same name, and OnDestroy
 * unsubscribes every one of those handlers. Each handler switches entries of the inspector-filled
 * m_markerList on or off. Most entries are picked by casting an EMiniMapSpriteID value to an
 * index, and a few by a literal index. Several show handlers also turn the combat RTS camera so
 * its forward axis points at the marker they just activated.
 */
using UnityEngine;


public class KMarkerManager : MonoBehaviour {
	/// <summary>
	/// Filled in the inspector. Every index used below, whether cast from EMiniMapSpriteID or
	/// written as a literal, must exist here, or that handler throws IndexOutOfRangeException when
	/// its message arrives.
	/// </summary>
	public GameObject[] m_markerList;
	private KMsgHandler0 m_msgShowMoveToMarker;
	private KMsgHandler0 m_msgHideMoveToMarker;
	private KMsgHandler0 m_msgShowCaptureOilMarker;
	private KMsgHandler0 m_msgHideCaptureOilMarker;
	private KMsgHandler0 m_msgShowEnemyBaseMarker;
	private KMsgHandler0 m_msgHideEnemyBaseMarker;
	private KMsgHandler0 m_msgShowFirePositionMarker;
	private KMsgHandler0 m_msgHideFirePositionMarker;
	private KMsgHandler0 m_msgShowCannonMarker;
	private KMsgHandler0 m_msgHideCannonMarker;
	private KMsgHandler0 m_msgShowHQMarker;
	private KMsgHandler0 m_msgHideHQMarker;
	private KMsgHandler0 m_msgShowRefineryMarker;
	private KMsgHandler0 m_msgHideRefineryMarker;
	private KMsgHandler0 m_msgShowHEFactoryMarker;
	private KMsgHandler0 m_msgHideHEFactoryMarker;
	private KMsgHandler0 m_msgShowPowerLabMarker;
	private KMsgHandler0 m_msgHidePowerLabMarker;

	
	/// <summary>
	/// Subscribing in Awake means the messages are heard as soon as the object exists, even while
	/// this component is disabled. Each handler instance is kept in a field so OnDestroy can pass
	/// the same instance back.
	/// </summary>
	void Awake() {
		m_msgShowMoveToMarker = new KMsgHandler0(ShowMoveToMarker);
		m_msgShowMoveToMarker.SubscribeMsg("ShowMoveToMarker");
		
		m_msgHideMoveToMarker = new KMsgHandler0(HideMoveToMarker);
		m_msgHideMoveToMarker.SubscribeMsg("HideMoveToMarker");
		
		m_msgShowCaptureOilMarker = new KMsgHandler0(ShowCaptureOilMarker);
		m_msgShowCaptureOilMarker.SubscribeMsg("ShowCaptureOilMarker");
		
		m_msgHideCaptureOilMarker = new KMsgHandler0(HideCaptureOilMarker);
		m_msgHideCaptureOilMarker.SubscribeMsg("HideCaptureOilMarker");
		
		m_msgShowEnemyBaseMarker = new KMsgHandler0(ShowEnemyBaseMarker);
		m_msgShowEnemyBaseMarker.SubscribeMsg("ShowEnemyBaseMarker");
		
		m_msgHideEnemyBaseMarker = new KMsgHandler0(HideEnemyBaseMarker);
		m_msgHideEnemyBaseMarker.SubscribeMsg("HideEnemyBaseMarker");
		
		m_msgShowFirePositionMarker = new KMsgHandler0(ShowFirePositionMarker);
		m_msgShowFirePositionMarker.SubscribeMsg("ShowFirePositionMarker");
		
		m_msgHideFirePositionMarker = new KMsgHandler0(HideFirePositionMarker);
		m_msgHideFirePositionMarker.SubscribeMsg("HideFirePositionMarker");
		
		m_msgShowCannonMarker = new KMsgHandler0(ShowCannonMarker);
		m_msgShowCannonMarker.SubscribeMsg("ShowCannonMarker");
		
		m_msgHideCannonMarker = new KMsgHandler0(HideCannonMarker);
		m_msgHideCannonMarker.SubscribeMsg("HideCannonMarker");
		
		m_msgShowHQMarker = new KMsgHandler0(ShowHQMarker);
		// The HQ, refinery, factory and lab messages are subscribed with an extra argument of -1,
		// while the five pairs above use the single-argument overload.
		m_msgShowHQMarker.SubscribeMsg("ShowHQMarker", -1);
		
		m_msgHideHQMarker = new KMsgHandler0(HideHQMarker);
		m_msgHideHQMarker.SubscribeMsg("HideHQMarker", -1);
		
		m_msgShowRefineryMarker = new KMsgHandler0(ShowRefineryMarker);
		m_msgShowRefineryMarker.SubscribeMsg("ShowRefineryMarker", -1);
		
		m_msgHideRefineryMarker = new KMsgHandler0(HideRefineryMarker);
		m_msgHideRefineryMarker.SubscribeMsg("HideRefineryMarker", -1);
		
		m_msgShowHEFactoryMarker = new KMsgHandler0(ShowHEFactoryMarker);
		m_msgShowHEFactoryMarker.SubscribeMsg("ShowHEFactoryMarker", -1);
		
		m_msgHideHEFactoryMarker = new KMsgHandler0(HideHEFactoryMarker);
		m_msgHideHEFactoryMarker.SubscribeMsg("HideHEFactoryMarker", -1);
		
		m_msgShowPowerLabMarker = new KMsgHandler0(ShowPowerLabMarker);
		m_msgShowPowerLabMarker.SubscribeMsg("ShowPowerLabMarker", -1);
		
		m_msgHidePowerLabMarker = new KMsgHandler0(HidePowerLabMarker);
		m_msgHidePowerLabMarker.SubscribeMsg("HidePowerLabMarker", -1);
	}

	/// <summary>
	/// This releases each subscription made in Awake. A handler added to Awake without a matching
	/// line here would stay registered after this object is gone.
	/// </summary>
	void OnDestroy() {
		KMessageManager.UnSubscribeMsg(m_msgShowMoveToMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideMoveToMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowCaptureOilMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideCaptureOilMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowEnemyBaseMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideEnemyBaseMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowFirePositionMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideFirePositionMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowCannonMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideCannonMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowHQMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideHQMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowRefineryMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideRefineryMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowHEFactoryMarker);
		KMessageManager.UnSubscribeMsg(m_msgHideHEFactoryMarker);
		
		KMessageManager.UnSubscribeMsg(m_msgShowPowerLabMarker);
		KMessageManager.UnSubscribeMsg(m_msgHidePowerLabMarker);
	}

	private void ShowMoveToMarker() {
		m_markerList[(int)EMiniMapSpriteID.eMoveToMarker].SetActive(true);
		// This turns the camera toward the marker, using the direction from the camera to the
		// marker: a marker at (10,0,10) seen from a camera at (0,20,0) gives (10,-20,10), which
		// aims the view down and across at it. The capture-oil, enemy-base, fire-position and HQ
		// show handlers repeat this step.
		KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.forward = 
			m_markerList[(int)EMiniMapSpriteID.eMoveToMarker].gameObject.transform.position - 
				KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.position;
	}
	
	/// <summary>
	/// Hiding only deactivates the marker. The camera stays pointed where the matching show handler
	/// left it.
	/// </summary>
	private void HideMoveToMarker() {
		m_markerList[(int)EMiniMapSpriteID.eMoveToMarker].SetActive(false);
	}
	
	private void ShowCaptureOilMarker() {
		m_markerList[(int)EMiniMapSpriteID.eCaptureOilMarker].SetActive(true);
		KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.forward = 
			m_markerList[(int)EMiniMapSpriteID.eCaptureOilMarker].gameObject.transform.position - 
				KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.position;
	}
	
	private void HideCaptureOilMarker() {
		m_markerList[(int)EMiniMapSpriteID.eCaptureOilMarker].SetActive(false);
	}
	
	private void ShowEnemyBaseMarker() {
		m_markerList[(int)EMiniMapSpriteID.eEnemyBaseMarker].SetActive(true);
		KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.forward = 
			m_markerList[(int)EMiniMapSpriteID.eEnemyBaseMarker].gameObject.transform.position - 
				KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.position;
	}
	
	private void HideEnemyBaseMarker() {
		m_markerList[(int)EMiniMapSpriteID.eEnemyBaseMarker].SetActive(false);
	}
	
	private void ShowFirePositionMarker() {
		m_markerList[(int)EMiniMapSpriteID.eFirePositionMarker].SetActive(true);
		KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.forward = 
			m_markerList[(int)EMiniMapSpriteID.eFirePositionMarker].gameObject.transform.position - 
				KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.position;
	}
	
	private void HideFirePositionMarker() {
		m_markerList[(int)EMiniMapSpriteID.eFirePositionMarker].SetActive(false);
	}
	
	/// <summary>
	/// One message toggles two entries together, the cannon marker and the enemy cannon marker, and
	/// the camera is not moved.
	/// </summary>
	private void ShowCannonMarker() {
		m_markerList[(int)EMiniMapSpriteID.eRedCannonMarker].SetActive(true);
		m_markerList[(int)EMiniMapSpriteID.eEnemyRedCannonMarker].SetActive(true);
	}
	
	private void HideCannonMarker() {
		m_markerList[(int)EMiniMapSpriteID.eRedCannonMarker].SetActive(false);
		m_markerList[(int)EMiniMapSpriteID.eEnemyRedCannonMarker].SetActive(false);
	}
	
	private void ShowHQMarker() {
		// This uses a literal index instead of an EMiniMapSpriteID value, so it stays tied to slot
		// 6 of m_markerList whatever the enum order is. The refinery, factory and lab handlers
		// below use slots 0, 1 and 2 the same way.
		m_markerList[6].SetActive(true);
		KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.forward = 
			m_markerList[6].gameObject.transform.position - 
				KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.position;
	}
	
	private void HideHQMarker() {
		m_markerList[6].SetActive(false);
	}
	
	/// <summary>
	/// The refinery, factory and lab markers are toggled without moving the camera.
	/// </summary>
	private void ShowRefineryMarker() {
		m_markerList[0].SetActive(true);
	}
	
	private void HideRefineryMarker() {
		m_markerList[0].SetActive(false);
	}
	
	private void ShowHEFactoryMarker() {
		m_markerList[1].SetActive(true);
	}
	
	private void HideHEFactoryMarker() {
		m_markerList[1].SetActive(false);
	}
	
	private void ShowPowerLabMarker() {
		m_markerList[2].SetActive(true);
	}
	
	private void HidePowerLabMarker() {
		m_markerList[2].SetActive(false);
	}
}
