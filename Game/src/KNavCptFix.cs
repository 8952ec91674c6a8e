/*
 * Accepts every destination without acting on it and always reports stopped; Stop does nothing.
 */
using UnityEngine;


public class KNavCptFix : KNavigationCpt
{
    public override bool SetDestination(Vector3 _destPos, int _flag)
    {
	    return true;
    }
    
    public override void Stop()
    {
		
    }

    public override bool IsStop()
    {
        return true;
    }
}
