using UnityEngine;

/// <summary>
/// Each subclass defines how one object starts, stops and rewinds its part of the simulation.
/// </summary>
public abstract class TimeObject: MonoBehaviour // An abstract class for time objects..
{
	public abstract void StartSim(); // Starts simulation for object
	public abstract void StopSim(); // Ends the simulation of this object
	public abstract void ResetState(); // Ends the simulation and resets the object to its original position.
}
