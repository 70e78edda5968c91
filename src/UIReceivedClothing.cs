/*
 * Presents newly received clothing as a stack of cards that the player discards one at a time. Six
 * cards are made from the prefab on wake and reused. GotClothes lays out one card per item, the
 * first flat and the rest tilted and offset, then shows the background and the next button. Each
 * discard re-lays the remaining cards to close the gap. After the last discard the screen hides,
 * and the stored callback runs once the background has finished hiding.
 */
using UnityEngine;

public class UIReceivedClothing : MonoBehaviour {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public UIClothingCard cardPrefab;
	public Vector3 offset;
	
	public AnimateShownHiddenColor background;
	public AnimateShownHidden nextButton;
	
	//---------------------------------------
	// Protected Members
	//---------------------------------------
	
	protected int _currentCard;
	protected int _shownCards;
	protected System.Action _callback;
	
	protected UIClothingCard[] _cards;
	
	//---------------------------------------
	// Functions
	//---------------------------------------
	
	void Awake()
	{
		Transform t = transform;
		
		// The pool holds six cards, so one call to GotClothes handles up to six items.
		_cards = new UIClothingCard[6];
		for(int i = 0; i < _cards.Length; i++)
		{
			_cards[i] = Instantiate(cardPrefab) as UIClothingCard;
			Transform ct = _cards[i].transform;
			ct.parent = t;
		}
	}
	
	public void DiscardTopCard()
	{
		_cards[_currentCard].Discard();
		
		_currentCard++;
		
		// Once every shown card is gone, for example on the third discard of three, the screen
		// hides instead of re-laying the cards.
		if(_currentCard >= _shownCards)
		{
			Hide();
			return;
		}
		
		Vector3 position = Vector3.zero;
		for(int i = _currentCard; i < _shownCards; i++)
		{
			// The new top card lies flat, and the cards beneath it get a fresh random tilt of up
			// to 10 degrees either way.
			Vector3 rotation = i == _currentCard ? Vector3.zero : new Vector3(0f, 0f, Random.Range(-10f, 10f));
			_cards[i].Shift(position, rotation, i * 0.05f);
			
			// Each card sits one offset further than the one before, plus up to 0.5 of random
			// jitter in x and y, so the stack looks loosely piled.
			position += offset + new Vector3(Random.Range(0f, 0.5f), Random.Range(0f, 0.5f), 0f);
		}
	}
	
	public void GotClothes(ClothingData[] data, System.Action cb)
	{
		_callback = cb;
		
		_currentCard = 0;
		_shownCards = data.Length;
		
		Vector3 position = Vector3.zero;
		for(int i = 0; i < data.Length; i++)
		{
			Vector3 rotation = i == 0 ? Vector3.zero : new Vector3(0f, 0f, Random.Range(-10f, 10f));
			_cards[i].Show(data[i], position, rotation, i * 0.05f);
			
			position += offset + new Vector3(Random.Range(0f, 0.5f), Random.Range(0f, 0.5f), 0f);
		}
		
		background.Show();
		nextButton.Show();
	}
	
	protected void Hide()
	{
		background.Hide(OnHidden);
		nextButton.Hide();
	}
	
	protected void OnHidden()
	{
		System.Action cb = _callback;
		// The callback is cleared before it runs, so a second hide cannot call it again.
		_callback = null;
		if(cb != null) cb();
	}
}
