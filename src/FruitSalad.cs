using UnityEngine;

public class FruitSalad : MonoBehaviour {
	// Use this for initialization

	void Start () {
		// Only the Fruit constructor runs here, because the object created is a plain Fruit.
		Fruit a = new Fruit();

		// Both calls bind to Fruit's methods because the variable is declared as Fruit.
		a.SayHello();
		a.Chop();

		Apple c = (Apple)a;
		c.SayHello();
		c.Chop();
	}
}
