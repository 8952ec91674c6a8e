/// <summary>
/// Index into KMarkerManager.m_markerList; the HQ marker follows at 6.
/// </summary>
public enum EMiniMapSpriteID
{
    eMoveToMarker = 0,
    eCaptureOilMarker,
    eEnemyBaseMarker,
    eFirePositionMarker,
    eRedCannonMarker,
    eEnemyRedCannonMarker,
}
