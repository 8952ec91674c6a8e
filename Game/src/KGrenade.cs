/*
 * An empty subclass of KProjectileExp that adds no members of its own.
 */
using UnityEngine;

public class KGrenade : KProjectileExp
{
}
