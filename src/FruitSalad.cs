using UnityEngine;

public class FruitSalad : MonoBehaviour {
	// Use this for initialization

	void Start () {
		// The object created is an Apple, so Fruit's constructor runs and then Apple's.
		Fruit fruit = new Apple();

		// Both calls bind to Fruit's methods because the variable is declared as Fruit.
		fruit.SayHello();
		fruit.Chop();

		Apple apple = (Apple)fruit;
		apple.SayHello();
		apple.Chop();
	}
}
