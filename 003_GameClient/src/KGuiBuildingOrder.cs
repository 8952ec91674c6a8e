using UnityEngine;
using GameClient;
using CSProtocol;

/// <summary>
/// 建筑订单UI
/// </summary>
public class KGuiBuildingOrder : KGui3DFollowTarget
{

}
