using UnityEngine;
using GameClient;

/// <summary>
/// 建筑订单UI
/// </summary>
public class KGuiBuildingOrder : KGui3DFollowTarget
{

}
