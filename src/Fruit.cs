/*
 * Base class whose constructor and two non-virtual methods only log messages.
 */
using UnityEngine;

public class Fruit {
	public Fruit(){
		Debug.Log("1st Fruit Constructor Called");
	}

	/// <summary>
	/// Not virtual, so Apple's Chop only runs when called through an Apple-typed reference.
	/// </summary>
	public void Chop(){
		Debug.Log ("The fruit has been chopped.");
	}

	public void SayHello(){
		Debug.Log("Hello, I am a fruit.");
	}
}
