/*
 * Forwards entry of any collider carrying a GolfBall to its CheatEnabler, which decides whether
 * this was the expected next step.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheatTrigger : MonoBehaviour 
{
	public CheatEnabler Cheater;

    public List<GameObject> ObjectsToActivateUponCompletion = new List<GameObject>();
    public List<GameObject> ObjectsToDeactivateUponCompletion = new List<GameObject>();

	void OnTriggerEnter(Collider other)
	{
        if (other.GetComponent<GolfBall>() != null)
        {
            Cheater.OnTriggerEntered(this);
        }
	}
}
