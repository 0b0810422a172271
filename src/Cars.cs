/*
 * Defines a car contract with a racer id and a death call, plus the states a car can be in.
 */
using UnityEngine;

public interface CarControl{
	int racerId { get; set; }
	void Death ();
}

public enum CarState
{
	None,
	Attack,
	Wait,
	Break,
	Death
}
