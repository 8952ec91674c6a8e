/*
 * Sequence node whose update is empty, so neither its tasks nor nodes chained after it are updated
 * through it.
 */
using UnityEngine;

public class KAITaskNodeSequence : KAITaskNode
{
    public override void UpdateTaskNode()
    {
	}
}
