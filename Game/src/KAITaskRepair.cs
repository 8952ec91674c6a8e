/*
 * Repair task that adds no behaviour and keeps every default from KAITask.
 */
using UnityEngine;

public class KAITaskRepair : KAITask
{
}
