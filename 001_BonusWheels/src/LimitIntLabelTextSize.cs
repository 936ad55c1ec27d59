using UnityEngine;
using System;
//Shrinks the label to fit when it holds more digits than digitsToShrink.
public class LimitIntLabelTextSize : MonoBehaviour {

	public UILabel label;
	public Vector2 labelSize = new Vector2(33.1f,33.1f);
	public int maxWidth = 60;
	public int digitsToShrink = 3;


	// Use this for initialization
	void Start () {
		checkLabelDigits ();
	}

	public void checkLabelDigits()
	{
		string digits = intString(label.text);
		decimal labelInt = digits.Length == 0 ? 0 : Convert.ToDecimal(digits);
		decimal value = labelInt;
		int numberOfDigits = 0;


		//count how many digits, dividing by 10 (5 / 10 = 0.5 then integer 5/10 = 0)
		while (value > 0) {
			numberOfDigits++;
			value = decimal.Truncate(value / 10);
		}

		if (numberOfDigits > digitsToShrink) 
		{
			label.lineWidth = maxWidth;
			label.shrinkToFit = true;	
		}
		else
		{
			label.shrinkToFit = false;
			label.lineWidth = 0;
			label.gameObject.transform.localScale = new Vector3(labelSize.x,labelSize.y,1.0f);
		}	
	}

	//Ignore symbols that are not numbers
	string intString(string text)
	{
		string numberText = string.Empty;

		for (int i = 0; i < text.Length; i++) 
		{
			if(Char.IsDigit(text[i]))
			{
				numberText += text[i];
			}
		}
		return numberText;
	}
}
