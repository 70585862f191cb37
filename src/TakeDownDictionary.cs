/*
 * Keeps scene Transforms for finisher, signature and pin positions of the player and opponent, and
 * answers lookups for them by number. Start copies each inspector list into its matching
 * dictionary, and the lookup methods read from those dictionaries. Lookups made before Start find
 * empty dictionaries. A static instance is set when the component is enabled and no other instance
 * is set, and it is cleared on any disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class TakeDownDictionary : MonoBehaviour
{
	/// <summary>
	/// Only the first enabled component claims this in OnEnable. OnDisable clears it whichever
	/// component is disabled.
	/// </summary>
	public static TakeDownDictionary instance;

	[Header("Finisher set transform position")]
	public List<Transform> list_FinisherMove_Opponent;
	public List<Transform> list_FinisherMove_Player;

	[Header("Signature set transform position")]
	public List<Transform> list_SignatureMove_Opponent;
	public List<Transform> list_SignatureMove_Player;

	[Header("Pin Positions for different Characters")]
	public List<Transform> list_pinPosition_Player;
	public List<Transform> list_pinPosition_Opponent;

	public Transform mt_cornerJumpReceiver;

	// Dictionary for all player PT, Signature move.
	public Dictionary< int , Transform> SignatureMove_Player = new Dictionary<int , Transform >();
	// Dictionary for all opponent PT, Signature move.
	public Dictionary< int , Transform> SignatureMove_Opponent = new Dictionary<int , Transform>();

	// Dictionary for all player PT, Finisher move.
	public Dictionary< int , Transform> FinisherMove_Player = new Dictionary<int , Transform >();
	// Dictionary for all opponent PT, Finisher move.
	public Dictionary< int , Transform> FinisherMove_Opponent = new Dictionary<int , Transform>();

	// Dictionary for all PIN positions for player and opponent.
	public Dictionary< int , Transform> PinPosition_Player = new Dictionary< int , Transform >();
	public Dictionary< int , Transform> PinPosition_Opponent = new Dictionary< int , Transform >();

	void OnEnable()
	{
		if (instance == null) {
			instance = this;
		}
	}

	void OnDisable()
	{
		if (instance != null) {
			instance = null;
		}
	}

	public Vector3 SignatureOpponent(int _value)
	{
		Transform t_temp;
		// A missing key returns Vector3.zero, so a caller cannot tell an absent entry from a
		// Transform placed at the world origin.
		if (SignatureMove_Opponent.TryGetValue(_value, out t_temp))
		{
			return t_temp.position;
		}
		else
		{
			return Vector3.zero;
		}
	}

	public Vector3 SignaturePlayer(int _value)
	{
		Transform t_temp;
		if (SignatureMove_Player.TryGetValue(_value, out t_temp))
		{
			return t_temp.position;
		}
		else
		{
			return Vector3.zero;
		}
	}

	public Vector3 FinisherOpponent(int _value)
	{
		Transform t_temp;
		if (FinisherMove_Opponent.TryGetValue(_value, out t_temp))
		{
			return t_temp.position;
		}
		else
		{
			return Vector3.zero;
		}
	}

	public Vector3 FinisherPlayer(int _value)
	{
		Transform t_temp;
		if (FinisherMove_Player.TryGetValue(_value, out t_temp))
		{
			return t_temp.position;
		}
		else
		{
			return Vector3.zero;
		}
	}

	public Vector3 CornerJumpReceiverPosition()
	{
		// This reads the assigned Transform directly, with no dictionary lookup or fallback.
		return mt_cornerJumpReceiver.position;
	}

	void Start ()
	{
		// The keys are one-based: list element i is stored under i+1. For example, a list of three
		// Transforms gives keys 1, 2 and 3, so SignaturePlayer(1) returns the first list entry.
		SetSignature();
		SetFinisher();
		SetPinPositions();
	}
	
	void SetFinisher ()
	{
		for (int i = 0; i < list_FinisherMove_Opponent.Count; i++) 
		{
			// Dictionary.Add throws on a duplicate key, so these fills rely on Start running only
			// once per component.
			FinisherMove_Opponent.Add(i+1, list_FinisherMove_Opponent[i]);
		}

		for (int i = 0; i < list_FinisherMove_Player.Count; i++) 
		{
			FinisherMove_Player.Add(i+1, list_FinisherMove_Player[i]);
		}
	}
	
	void SetSignature ()
	{
		for (int i = 0; i < list_SignatureMove_Opponent.Count; i++) 
		{
			SignatureMove_Opponent.Add(i+1, list_SignatureMove_Opponent[i]);
		}

		for (int i = 0; i < list_SignatureMove_Player.Count; i++) 
		{
			SignatureMove_Player.Add(i+1, list_SignatureMove_Player[i]);
		}
	}

	void SetPinPositions ()
	{
		for (int i = 0; i < list_pinPosition_Player.Count; i++) 
		{
			PinPosition_Player.Add(i+1, list_pinPosition_Player[i]);
		}
		
		for (int i = 0; i < list_pinPosition_Opponent.Count; i++) 
		{
			PinPosition_Opponent.Add(i+1, list_pinPosition_Opponent[i]);
		}
	}

	// Function to return pin position according to the parameter.
	public Transform ReturnPlayerPinTransform(int _value)
	{
		Transform t_temp;
		// The index passed in is zero-based and is shifted by one to match the keys. For example,
		// _value 0 reads key 1, which is list element 0. When the key is missing, TryGetValue
		// leaves t_temp null, so null is returned.
		if (PinPosition_Player.TryGetValue((_value+1), out t_temp))
			return t_temp;
		return t_temp;
	}

	// Function to return pin position according to the parameter.
	public Transform ReturnOppPinTransform(int _value)
	{
		Transform t_temp;
		if (PinPosition_Opponent.TryGetValue((_value+1), out t_temp))
			return t_temp;
		return t_temp;
	}
}
