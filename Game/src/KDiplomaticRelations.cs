using UnityEngine;

/// <summary>
/// One faction (KGameManager.m_diplomaticRelations, indexed by faction id): its game object's layer
/// is the faction's layer, and the masks name the layers of its allies and of its enemies.
/// </summary>
public class KDiplomaticRelations : MonoBehaviour
{
    public LayerMask m_allyFaction;
    public LayerMask m_enemyFaction;
}
