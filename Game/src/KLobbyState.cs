/*
 * Lobby screen state that adds nothing to the base KGameState behaviour.
 */
using UnityEngine;

public class KLobbyState : KGameState
{
}
