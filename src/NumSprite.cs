/*
 * Shows one decimal digit by setting the attached SpriteRenderer's sprite to one of the digit
 * sprites assigned in the Inspector.
 */
using UnityEngine;

public class NumSprite : MonoBehaviour {

	[SerializeField]
	private Sprite _0 = null;
	[SerializeField]
	private Sprite _1 = null;
	[SerializeField]
	private Sprite _2 = null;
	[SerializeField]
	private Sprite _3 = null;
	[SerializeField]
	private Sprite _4 = null;
	[SerializeField]
	private Sprite _5 = null;
	[SerializeField]
	private Sprite _6 = null;
	[SerializeField]
	private Sprite _7 = null;
	[SerializeField]
	private Sprite _8 = null;
	[SerializeField]
	private Sprite _9 = null;
	[SerializeField]
	private Sprite _Minus = null;

	void Awake()
	{
	}

	public void SetNum(int num)
	{
		// Input outside 0 to 9, such as -1 or 12, returns early and leaves the shown sprite
		// unchanged.
		if (num < 0 || num > 9)
		{
			return;
		}

		SpriteRenderer spr = this.GetComponent<SpriteRenderer> ();

		// With no SpriteRenderer on this GameObject the call does nothing.
		if (spr == null)
		{
			return;
		}

		// This starting value is always overwritten by one of the cases, because num is already
		// known to be 0 to 9.
		Sprite tmpSpr = _0;
		switch(num)
		{
		case 0:
			tmpSpr = _0;
			break;
		case 1:
			tmpSpr = _1;
			break;
		case 2:
			tmpSpr = _2;
			break;
		case 3:
			tmpSpr = _3;
			break;
		case 4:
			tmpSpr = _4;
			break;
		case 5:
			tmpSpr = _5;
			break;
		case 6:
			tmpSpr = _6;
			break;
		case 7:
			tmpSpr = _7;
			break;
		case 8:
			tmpSpr = _8;
			break;
		case 9:
			tmpSpr = _9;
			break;
		}

		spr.sprite = tmpSpr;
	}

}
