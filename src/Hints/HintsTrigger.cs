/*
 * Asks HintsManager to show a hint when a collider on the Vehicle layer enters this sphere
 * trigger. lockHint makes it fire only once, until ResetObjectState or a parameter load clears it.
 * The hint number and trigger radius are saved to and loaded from elementParameters.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame.Levels;

namespace Hints
{
[RequireComponent(typeof(SphereCollider))]
public class HintsTrigger : LevelElement
{
    public int hintNumber;
	private int vehicleLayer;
	private bool lockHint;


	private void Start()
	{
		vehicleLayer = LayerMask.NameToLayer("Vehicle");
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.layer != vehicleLayer || lockHint == true)
		{
			return;
		}

		HintsManager.Instance.ShowHint(hintNumber);
		lockHint = true;
	}

    protected override void ElementParametersLoaded()
    {
        base.ElementParametersLoaded();
        // The unboxing casts need the exact stored types, int and float, which
        // ElementParametersSaving writes.
        hintNumber = (int)elementParameters["hintNumber"];
        var sphereCollider = GetComponent<SphereCollider>();
        sphereCollider.radius = (float)elementParameters["triggerRadius"];
        sphereCollider.isTrigger = true;
		lockHint = false;
	}

    protected override void ElementParametersSaving()
    {
        base.ElementParametersSaving();
        if (elementParameters == null)
        {
            elementParameters = new Dictionary<object, object>();
        }
        elementParameters["hintNumber"] = hintNumber;
        var sphereCollider = GetComponent<SphereCollider>();
        elementParameters["triggerRadius"] = sphereCollider.radius;
    }

	public override void ResetObjectState()
	{
		base.ResetObjectState();
		lockHint = false;
	}
}
}
