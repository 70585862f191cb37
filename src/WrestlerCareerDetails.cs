using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WrestlerCareerDetails : MonoBehaviour
{
	public static WrestlerCareerDetails instance;

	public static WrestlerCareerDetails Instance
	{
	    get
	    {
	        if (instance == null)
	        {
	            instance = FindObjectOfType<WrestlerCareerDetails>();
	        }
	        return instance;
	    }
	}

	public Text mtext_playerName;
	public Text mtext_signatureName;
	public Text mtext_finisherName;

	public string[] array_playerNames;
	public string[] array_signatureNames;
	public string[] array_finisherNames;
	
	public GameObject mg_playerPosi;

	// list containing all the players prefabs.
	public List<GameObject> Player = new List<GameObject>();

	void Start ()
	{
	}

	void Update ()
	{

	}

	// As these wrestlers will be loaded in next scene, instantiate them here and store in list
	public IEnumerator CareerSelectedPlayer (float _delay , bool _isShow)
    {
        // The labels follow the stored career wrestler, also when the choice page was skipped.
        ChangePlayer(PlayerPrefs.GetInt(StaticVariables.Carrer_Player));
        yield return new WaitForSeconds(_delay);
        // setting the characters in the list, so that find them easily when needed in the menu state
        if ( Player.Count <= 0)
        {
			Player = CharectorGeneration.Instance.PlayerChar;
        }
		// while changing the scene the wrestlers are being disabled for some unknown reasons, so for each wrestler we need to enable them and set their respective position
		Player[PlayerPrefs.GetInt(StaticVariables.Carrer_Player)].gameObject.transform.localPosition = mg_playerPosi.transform.localPosition;
		Player[PlayerPrefs.GetInt(StaticVariables.Carrer_Player)].gameObject.transform.rotation = mg_playerPosi.transform.rotation;
		Player[PlayerPrefs.GetInt(StaticVariables.Carrer_Player)].SetActive(_isShow);
    }

	public void ChangePlayer ( int _index)
	{
		// Move names repeat every three wrestlers: for 0–9 the set is _index % 3, so 7 uses set 1.
		// Indexes outside 0–9 leave the move texts unchanged.
		switch (_index)
		{
		case 0:
		case 3:
		case 6:
        case 9:
                mtext_finisherName.text = array_finisherNames[0];
                mtext_signatureName.text = array_signatureNames[0];
                break;
		case 1:
		case 4:
		case 7:
                mtext_finisherName.text = array_finisherNames[1];
                mtext_signatureName.text = array_signatureNames[1];
                break;
		case 2:
		case 5:
		case 8:
                mtext_finisherName.text = array_finisherNames[2];
                mtext_signatureName.text = array_signatureNames[2];
                break;
		}
		// _index must be within array_playerNames.
		mtext_playerName.text = array_playerNames[_index];
	}
}
