/*
 * Runs an odd-or-even card game on the camera. The player drags a die, which rolls while it slides
 * back to the platform. Once it settles, its parity decides whether the lower or higher dealt card
 * wins the round. Taps on the die go through SetTapDown, SetTapHold and SetTapUp, which set
 * MyFlagPulling, rebuild the 52-card deck and deal one card to each player. SetUpdate then moves
 * the die, reads the settled number, scores the round through GetWinningCardPlayer and flips both
 * cards. The first side to reach MAX_WIN ends the game on the next die tap.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Unity drives the game through Start and Update, which hand off to SetStart and SetUpdate; the
/// tap handlers and SetUpdate coordinate only through the pulling and rotating flags.
/// </summary>
public class OddlessEvenmore_MainCamera : GameTemplate_MainCamera
{
	// -------------------------------------------------------------------
	// Constants
	// -------------------------------------------------------------------
	protected const int MAX_WIN = 3;
	/// <summary>
	/// Key names for the two round-rule messages; GetLangList fills their English text, and
	/// SetUpdate shows one of them after each roll, chosen by parity.
	/// </summary>
	protected const string LANGKEY_DIEODD = "langkey_dieodd";
	protected const string LANGKEY_DIEEVEN = "langkey_dieeven";
	/// <summary>
	/// Ranks per suit; SetDeck builds ranks 1 to this value across four suits, giving 13 × 4 = 52
	/// cards, and labels rank 13 as K.
	/// </summary>
	protected const int COUNT_CARDSPERSUIT = 13;

	// -------------------------------------------------------------------
	// Variables
	// -------------------------------------------------------------------
	protected GameObject MyPlatform { get; set; }
	protected GameObject MyDie { get; set; }
	protected GameObject MyPlayerHuman { get; set; }
	protected GameObject MyPlayerComputer { get; set; }
	/// <summary>
	/// True from a tap on the die until the finger lifts or drags the die too far from the
	/// platform; while it is true, SetUpdate leaves the die where the finger put it.
	/// </summary>
	protected bool MyFlagPulling { get; set; }
	protected int MyScoreHuman { get; set; }
	protected int MyScoreComputer { get; set; }
	/// <summary>
	/// Set once a settled roll has been scored and while the cards flip; it is cleared when the die
	/// moves or is tapped again, so a resting die scores only one round.
	/// </summary>
	protected bool MyFlagRotating { get; set; }
	protected GameObject MyCardDeck { get; set; }
	protected GameObject MyPlayingText { get; set; }
	/// <summary>
	/// Card labels in build order from SetDeck, where a card's index is its strength in
	/// GetWinningCardPlayer, so rank orders first and suit breaks ties; it stays null until the
	/// first deal, which keeps SetUpdate from scoring earlier.
	/// </summary>
	protected string[] MyCardSequence { get; set; }
	protected GameObject MyCard { get; set; }

	// -------------------------------------------------------------------
	void Start()
	{
		this.SetStart();
	}

	// -------------------------------------------------------------------
	void Update()
	{
		this.SetUpdate();
	}

	// -------------------------------------------------------------------
	protected override string GetModuleName() { return GAMEITEM_ODDLESSEVENMORE; }
	/// <summary>
	/// Looks up each scene object by the module name plus a fixed suffix, only while the property
	/// is still null, so repeated calls keep earlier references.
	/// </summary>
	protected override void SetGameObjects() // override to set GameObjects
	{
		// base
		base.SetGameObjects();

		// customise

		// MyPlatform
		if (this.MyPlatform == null) { this.MyPlatform = GameObject.Find(this.GetModuleName() + " Platform"); }
		if (this.MyDie == null) { this.MyDie = GameObject.Find(this.GetModuleName() + " Die"); }
		if (this.MyPlayerHuman == null) { this.MyPlayerHuman = GameObject.Find(this.GetModuleName() + " Player Human"); }
		if (this.MyPlayerComputer == null) { this.MyPlayerComputer = GameObject.Find(this.GetModuleName() + " Player Computer"); }
		if (this.MyCardDeck == null) { this.MyCardDeck = GameObject.Find(this.GetModuleName() + " Card Deck"); }
		if (this.MyPlayingText == null) { this.MyPlayingText = GameObject.Find(this.GetModuleName() + " Playing Text"); }
		if (this.MyCard == null) { this.MyCard = GameObject.Find(this.GetModuleName() + " Card"); }
	}

	// --------------------------------------------------------------------------------------
	protected override void SetItemsCustomise() // variable items go here
	{
		// MyScoreHuman
		this.MyScoreHuman = this.MyScoreComputer = 0;
		
		// go
		GameObject go = null;

		// MyPlatform
		if (this.MyPlatform != null)
		{
			go = this.MyPlatform;
			Vector3 scale = Vector3.one;
			// Sizes the platform to a square that fits the view: height becomes the full view
			// height (twice orthographicSize), width that height times the aspect ratio, then both
			// take the smaller value. With orthographicSize 5 on 1920×1080, height 10 and width
			// about 17.78 give a 10 × 10 square.
			scale = new Vector3(scale.x, this.gameObject.GetComponent<Camera>().orthographicSize * 2.0f, scale.z);
			scale = new Vector3(scale.y * (Screen.width / (float)Screen.height), scale.y, scale.z);
			float min = Mathf.Min(scale.x, scale.y); scale = new Vector3(min, min, scale.z);
			go.transform.localScale = scale;
			go.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
		}

		// MyGameMessage
		if (this.MyGameMessage != null)
		{
			go = this.MyGameMessage;
			go.GetComponent<Renderer>().material.SetColor("_Color", Color.gray);
		}

		// MyPlayingText
		if (this.MyPlayingText != null)
		{
			go = this.MyPlayingText;
			go.GetComponent<TextMesh>().text = string.Empty;
		}
	}

	/// <summary>
	/// While the finger is held on the die, the die follows the touch vertically but keeps its own
	/// x and z; only the first die hit is handled.
	/// </summary>
	protected override void SetTapHold(Vector3 aTapPos)
    {
        // check game status
        if (!this.MyGameState.Equals(GAMESTATE_PLAYING)) { return; }

        // tap at position
        Vector3 touch = new Vector3(aTapPos.x, aTapPos.y, 0.0f);
		Ray ray = this.gameObject.GetComponent<Camera>().ScreenPointToRay(touch);
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
		foreach (RaycastHit hit in hits)
		{
			// key
			if (hit.collider.gameObject.Equals(this.MyDie))
			{
				// The die follows only while it is under 2 units above or below the platform. Once
				// a drag carries it that far, pulling ends, so SetUpdate starts sliding it back
				// and rolling.
				if (Mathf.Abs(this.MyDie.transform.position.y - this.MyPlatform.transform.position.y) <  2.0f)
				{
					touch = this.MyDie.transform.position;
					touch = new Vector3(touch.x, hit.point.y, touch.z);
					this.MyDie.transform.position = touch;
				}
				else { this.MyFlagPulling = false; }

				// -------------------
				// return
				return;
			}
		}

		// return
		return;
    }

	// --------------------------------------------------------------------------------------
	protected override JSONClass GetLangList() // override for lang key and value pair
	{
		// rVal
		JSONClass rVal = base.GetLangList();

		// customise
		System.Collections.IEnumerator langs = rVal.GetEnumerator(); while (langs.MoveNext())
		{
			// lang
			string lang = ((KeyValuePair<string, JSONNode>)langs.Current).Key;

			// keys
			rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_INSTRUCTIONS] = new JSONData(string.Empty);
			// Every language gets each key with an empty value first, so languages other than
			// English still have all keys.
			rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_TIMER] = new JSONData(string.Empty);
			rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_SCORE] = new JSONData(string.Empty);
			rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_ENDINGNOTICE] = new JSONData(string.Empty);
			rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_DIEODD] = new JSONData(string.Empty);
			rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_DIEEVEN] = new JSONData(string.Empty);

			// values
			if (lang.Equals(OddlessEvenmore_MainCamera.PROPERTYKEY_ENGLISH))
			{
				// The instructions combine the base list's module-name entry, the play rules and
				// MAX_WIN as the goal, one part per line.
				rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\nGoal: First to reach '{2}'", string.Empty + rVal[string.Empty + lang][string.Empty + this.GetModuleName()].Value, "Tap To Play.\r\nDrag die for number.\r\nOdd: Card Less Wins.\r\nEven: Card Greater Wins.", string.Empty + OddlessEvenmore_MainCamera.MAX_WIN);
				rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_TIMER].Value = "Timer";
				rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_SCORE].Value = "Score";
				rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
				rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_DIEODD] = new JSONData("Odd: Lesser Card Wins");
				rVal[string.Empty + lang][OddlessEvenmore_MainCamera.LANGKEY_DIEEVEN] = new JSONData("Even: Greater Card Wins");
			}
		}

		// return
		return rVal;
	}

	// --------------------------------------------------------------------------------------
	// Timers (Override)
	// --------------------------------------------------------------------------------------
	protected override IEnumerator SetPlayingTimerStart() // Override
	{
		// The countdown does not begin until the first tap switches the state to playing.
		while (!this.MyGameState.Equals(GAMESTATE_PLAYING)) { yield return null; }

		// playing timer
		this.MyPlayingTimer = Mathf.FloorToInt(this.GetPlayingTimerTotalSeconds());
		// Counts down from the floored total one second at a time, stopping early if the state
		// leaves playing; this coroutine only changes MyPlayingTimer.
		while (this.MyGameState.Equals(GAMESTATE_PLAYING) && this.MyPlayingTimer > 0)
		{
			// count down
			this.MyPlayingTimer--;

			// wait
			yield return new WaitForSeconds(1.0f);
		}

		// return
		yield return null;
	}

	// --------------------------------------------------------------------------------------
	// Game Functions (Override)
	// --------------------------------------------------------------------------------------
	protected override string GetGameStatus()
	{
		// key properties
		string rVal = string.Empty;

		// JSON Key: LANGKEY_SCORE
		rVal = rVal + string.Empty +

			// scores
			string.Format(@"Human: {0}/{1}" + "\r\n", this.MyScoreHuman, OddlessEvenmore_MainCamera.MAX_WIN) +
			string.Format(@"Computer: {0}/{1}" + "\r\n", this.MyScoreComputer, OddlessEvenmore_MainCamera.MAX_WIN) +

			// blank
			string.Empty;

		// The status is two lines such as "HUMAN: 1/3" and "COMPUTER: 2/3", uppercased after
		// formatting.
		rVal = rVal.ToUpper();

		// return
		return rVal;
	}

	// --------------------------------------------------------------------------------------
	protected override void SetUpdate() // Override
    {
		// base
		base.SetUpdate();

		// LayerStage - Hide/Remove if MyGameState is not Playing
		if (this.MyLayerStage != null)
		{
			// Every stage child except the platform is hidden outside playing and shown during it;
			// the activeSelf checks skip SetActive when nothing changes.
			for (int i = 0; i < this.MyLayerStage.transform.childCount; i++)
			{
				// do not remove background/layer 00!
				if (!this.MyLayerStage.transform.GetChild(i).gameObject.Equals(this.MyPlatform))
				{
					if (!this.MyGameState.Equals(GAMESTATE_PLAYING))
					{
						if (this.MyLayerStage.transform.GetChild(i).gameObject.activeSelf) { this.MyLayerStage.transform.GetChild(i).gameObject.SetActive(false); }
					}
					else
					{
						if (!this.MyLayerStage.transform.GetChild(i).gameObject.activeSelf) { this.MyLayerStage.transform.GetChild(i).gameObject.SetActive(true); }
					}
				}
			}
		}

		// Die
		if (this.MyDie != null && this.MyGameState.Equals(GAMESTATE_PLAYING))
		{
			// new touch position
			Vector3 restingPosition;

			// key
			if (!this.MyFlagPulling)
			{
				// The resting spot is the platform's x and y at the die's own depth, so only x and
				// y decide whether the die has settled.
				restingPosition = this.MyPlatform.transform.position;
				restingPosition = new Vector3(restingPosition.x, restingPosition.y, this.MyDie.transform.position.z);
				if (!this.MyDie.transform.position.Equals(restingPosition))
				{
					this.MyFlagRotating = false;

					// rng
					int rng = UnityEngine.Random.Range(1, 7);

					// move towards
					float step = Time.deltaTime * 10.0f;
					// While away from rest, the die slides back at 10 units per second and shows a
					// fresh 1–6 each frame, because Range excludes the upper bound 7. The number
					// shown on the frame it arrives is the roll; at 60 frames per second each step
					// is about 0.17 units.
					this.MyDie.transform.position = Vector3.MoveTowards(this.MyDie.transform.position, restingPosition, step);

					// show number
					this.MyDie.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text = string.Empty + rng;
				}
				else
				{
					// int
					int rng = int.MinValue;
					// On a settled die, the shown text is parsed back into the roll; text that
					// isn't a number clears the rotating flag instead of scoring.
					if (int.TryParse(this.MyDie.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text, out rng))
					{
						// card play
						if (!this.MyFlagRotating)
						{
							// flag
							this.MyFlagRotating = true;

							// playing Text
							if (rng % 2 == 0) { this.MyPlayingText.GetComponent<TextMesh>().text = string.Empty + this.GetLangList()[OddlessEvenmore_MainCamera.PROPERTYKEY_ENGLISH][OddlessEvenmore_MainCamera.LANGKEY_DIEEVEN].Value; }
							else { this.MyPlayingText.GetComponent<TextMesh>().text = string.Empty + this.GetLangList()[OddlessEvenmore_MainCamera.PROPERTYKEY_ENGLISH][OddlessEvenmore_MainCamera.LANGKEY_DIEODD].Value; }

							// Card Sequence Setup?
							if (this.MyCardSequence != null)
							{
								// score auto +1
								GameObject winner = this.GetWinningCardPlayer(rng);
								// Scoring happens only once a deck exists, and the rotating flag
								// set above stops later frames at rest from adding again. Even
								// rolls show the greater-card message and odd rolls the
								// lesser-card one.
								if (winner.Equals(this.MyPlayerHuman)) { this.MyScoreHuman++; }
								if (winner.Equals(this.MyPlayerComputer)) { this.MyScoreComputer++; }
							}						
						}
					}
					else
					{
						this.MyFlagRotating = false;
					}
				}
			}

			// card rotate
			if (!this.MyFlagRotating)
			{
				// While no roll is being scored, both cards are held at identity rotation with
				// their hand faces hidden.
				foreach (string playerName in new string[] { this.GetModuleName() + " Player Human", this.GetModuleName() + " Player Computer" })
				{
					GameObject card = GameObject.Find(string.Empty + playerName).transform.Find("Card").gameObject;
					card.transform.rotation = Quaternion.identity;
					card.transform.Find("Card Hand").gameObject.SetActive(false);
				}
			}
			else
			{
				foreach (string playerName in new string[] { this.GetModuleName() + " Player Human", this.GetModuleName() + " Player Computer" })
				{
					GameObject card = GameObject.Find(string.Empty + playerName).transform.Find("Card").gameObject;
					card.transform.RotateAround(card.transform.position, card.transform.right, 1.0f);
					// The card turns 1 degree about its own right axis each frame. The hand face
					// is shown while the angles read y=180 and z=180 to the nearest degree (the
					// card is turned over).
					if (Mathf.RoundToInt(card.transform.rotation.eulerAngles.y) == 180 && Mathf.RoundToInt(card.transform.rotation.eulerAngles.z) == 180)
					{
						// At the turned-over angle, the card's own label is hidden and the hand
						// face carrying the dealt card's text shows instead.
						card.transform.Find("New Text").gameObject.GetComponent<Renderer>().enabled = false;
						card.transform.Find("Card Hand").gameObject.SetActive(true);
					}
					else
					{
						card.transform.Find("New Text").gameObject.GetComponent<Renderer>().enabled = true;
						card.transform.Find("Card Hand").gameObject.SetActive(false);
					}
				}
			}
		}
	}

	// --------------------------------------------------------------------------------------
	protected override void SetTapDown(Vector3 aTapPos)
	{
		// start playing
		if (this.MyGameState.Equals(GAMESTATE_READY)) { this.MyGameState = GAMESTATE_PLAYING; return; }

		// ignore taps once ended
		if (this.MyGameState.Equals(GAMESTATE_ENDED)) { return; }

        // tap at position
		Vector3 touch = new Vector3(aTapPos.x, aTapPos.y, 0.0f);
		Ray ray = this.gameObject.GetComponent<Camera>().ScreenPointToRay(touch);
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
		foreach (RaycastHit hit in hits)
		{
			// key
			if (hit.collider.gameObject.Equals(this.MyDie))
			{
				// reload?
				if (this.MyScoreHuman >= OddlessEvenmore_MainCamera.MAX_WIN || this.MyScoreComputer >= OddlessEvenmore_MainCamera.MAX_WIN)
				{
					// A die tap after either side has reached MAX_WIN ends the game instead of
					// starting a round, and later taps are then ignored.
					this.MyGameState = GAMESTATE_ENDED;
					return;
				}

				// normal tap
				this.MyFlagPulling = true;
				// Starts a new round: pulling begins, the previous flip stops and the message
				// clears before a fresh deck is built and dealt.
				this.MyFlagRotating = false;

				// playing text
				this.MyPlayingText.GetComponent<TextMesh>().text = string.Empty;

				// deck
				this.SetDeck();
				// SetDeck must run first, since SetCardDeal draws from the deck's children.
				this.SetCardDeal();
				
				// -------------------
				// return
				return;
			}
		}

		// return
		return;
    }

	// --------------------------------------------------------------------------------------
	protected override void SetTapUp(Vector3 aTapPos)
    {
        // check game status
        if (!this.MyGameState.Equals(GAMESTATE_PLAYING)) { return; }

		// key
		this.MyFlagPulling = false;

		// tap at position
        Vector3 touch = new Vector3(aTapPos.x, aTapPos.y, 0.0f);
		Ray ray = this.gameObject.GetComponent<Camera>().ScreenPointToRay(touch);
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
		foreach (RaycastHit hit in hits)
		{
			// key
			if (hit.collider.gameObject.Equals(this.MyDie))
			{
				this.MyFlagPulling = false;
				return;
			}
		}

		// return
		return;
    }

	// --------------------------------------------------------------------------------------
	protected virtual void SetDeck()
	{
		// Without a deck object nothing is built, and MyCardSequence keeps its earlier value.
		if(this.MyCardDeck == null) { return; }

		// rebuild
		for (int i = this.MyCardDeck.transform.childCount - 1; i >= 0; i--)
		{
			// Children are removed from the last index down, so removal doesn't shift ones not yet
			// visited. DestroyImmediate empties the deck at once, so SetCardDeal in the same tap
			// counts only new cards.
			UnityEngine.Object.DestroyImmediate(this.MyCardDeck.transform.GetChild(i).gameObject);
		}

		// cards 52
		string card = string.Empty;
		ArrayList arrayList = new ArrayList();
		// Cards are added rank by rank with the four suits inside each rank: A♦, A♣, A♥, A♠, 2♦
		// and so on. So 7♥ lands at index (7 − 1) × 4 + 2 = 26 and K♠ at 51.
		for (int i = 1; i <= OddlessEvenmore_MainCamera.COUNT_CARDSPERSUIT; i++)
		{
			foreach (string suit in new string[] { "♦", "♣", "♥", "♠" })
			{
				card = string.Empty + i;
				if (i == 1) { card = "A"; }
				if (i == 11) { card = "J"; }
				if (i == 12) { card = "Q"; }
				if (i == OddlessEvenmore_MainCamera.COUNT_CARDSPERSUIT) { card = "K"; }

				// ++
				arrayList.Add(card + suit);
			}
		}

		// arrayList -> MyCardSequence
		this.MyCardSequence = new string[arrayList.Count];
		for (int i = 0; i < arrayList.Count; i++)
		{
			this.MyCardSequence[i] = arrayList[i] as string;
		}

		// Color
		Color color = Color.white;

		// MyCards
		GameObject go;
		for (int i = 0; i < this.MyCardSequence.Length; i++)
		{
			// One copy of the template card per label goes under the deck at its origin, labelled
			// in white.
			go = UnityEngine.Object.Instantiate(this.MyCard);
			go.transform.parent = this.MyCardDeck.transform;
			go.transform.localPosition = Vector3.zero;

			// set text
			go.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text = this.MyCardSequence[i];
			go.transform.Find("New Text").gameObject.GetComponent<TextMesh>().color = color;
		}
	}

	// --------------------------------------------------------------------------------------
	protected virtual void SetCardDeal()
	{
		// players
		GameObject go;
		// Each player present draws one random card from the deck's remaining children.
		foreach (GameObject player in new GameObject[] { this.MyPlayerHuman, this.MyPlayerComputer })
		{
			if (player == null) { continue; }

			// rng one card
			int rng = UnityEngine.Random.Range(0, this.MyCardDeck.transform.childCount);

			// card
			go = this.MyCardDeck.transform.GetChild(rng).gameObject;
			// Reparenting moves the card out of the deck's child count right away, so the second
			// player cannot draw the same card even though Destroy only takes effect later.
			go.transform.parent = null;
			// The detached card is turned toward the camera's position mirrored through the world
			// origin.
			go.transform.LookAt(this.gameObject.transform.position * -1.0f);

			// re-parent
			go.transform.parent = player.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			// enableds
			player.transform.Find("Card/Card Hand/New Text").gameObject.GetComponent<TextMesh>().text = go.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text;
			// The dealt card object is hidden and destroyed. Its text is copied to the player's own
			// "Card Hand" text, and that text is what gets compared.
			go.SetActive(false);
			UnityEngine.Object.Destroy(go);
		}
	}

	// --------------------------------------------------------------------------------------
	protected virtual GameObject GetWinningCardPlayer(int aRoll)
	{
		// Null is returned when either player's hand text matches no label in MyCardSequence.
		GameObject rVal = null;

		// playerCards
		GameObject go;
		// Both start below every valid index, so a missing match stays negative.
		int cardHuman = int.MinValue;
		int cardComputer = int.MinValue;
		foreach (GameObject player in new GameObject[] { this.MyPlayerHuman, this.MyPlayerComputer } )
		{
			// card movement
			go = player.transform.Find("Card").gameObject;

			// card match
			for (int c = 0; c < this.MyCardSequence.Length; c++)
			{
				// A player's strength is the index of the first label equal to their hand text.
				if (go.transform.Find("Card Hand/New Text").gameObject.GetComponent<TextMesh>().text.Equals(string.Empty + this.MyCardSequence[c]))
				{
					if (player.Equals(this.MyPlayerHuman)) { cardHuman = c; }
					if (player.Equals(this.MyPlayerComputer)) { cardComputer = c; }

					// -----------
					break;
				}
			}
		}

		// fails
		if (cardHuman < 0 || cardComputer < 0) { return rVal; }

		// rng's effect
		rVal = this.MyPlayerHuman;
		// The human wins by default, so equal indices go to the human. Even rolls give the round
		// to the computer when the human's card is lower; odd rolls do so when it is higher. For
		// example, with human 7♥ (26) against computer K♦ (48), a roll of 4 makes the computer win
		// and a roll of 3 the human.
		if (aRoll % 2 == 0)
		{
			// even
			if (cardHuman < cardComputer) { rVal = this.MyPlayerComputer; }
		}
		else
		{
			// odd
			if (cardHuman > cardComputer) { rVal = this.MyPlayerComputer; }
		}

		// return
		return rVal;
	}
}
