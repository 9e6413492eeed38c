/*
 * Base for a state pattern: each concrete state keeps the shared DoubleInputMapScaler and
 * implements PerformAction on two controllers' inputs.
 */
using UnityEngine;

public abstract class ScaleState
{
	protected DoubleInputMapScaler doubleInputMapScaler;

	public ScaleState(DoubleInputMapScaler doubleInputMapScaler)
	{
		this.doubleInputMapScaler = doubleInputMapScaler;
	}

	public abstract void PerformAction(Vector3 controller1Input, Vector3 controller2Input);
}
