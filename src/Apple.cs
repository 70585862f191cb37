/*
 * Derives from Fruit. Its Chop and SayHello hide, not override, the base versions.
 */
using UnityEngine;




/// <summary>
/// Calls made through a Fruit-typed reference run Fruit's methods, because neither method is
/// virtual.
/// </summary>
public class Apple : Fruit {
	/// <summary>
	/// Fruit's constructor runs first, so creating an Apple logs both constructor messages.
	/// </summary>
	public Apple(){
		Debug.Log("1st Apple Constructor Called");
	}

	public void Chop(){
		Debug.Log("The apple has been chopped.");
	}

	public void SayHello(){
		Debug.Log("Hello, I am an apple.");
	}
}
