using UnityEngine;

public class FruitSalad : MonoBehaviour {
	// Use this for initialization

	void Start () {
		// The object created is an Apple, so Fruit's constructor runs and then Apple's.
		Fruit a = new Apple();

		// Both calls bind to Fruit's methods because the variable is declared as Fruit.
		a.SayHello();
		a.Chop();

		Apple c = (Apple)a;
		c.SayHello();
		c.Chop();
	}
}
