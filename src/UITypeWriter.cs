/*
 * Reveals a Text component's contents one character every typeTime seconds. StartTyping captures
 * the current text, blanks it and forces full alpha, then repeats TypeLetter until the last
 * character is shown. With animate set, the element starts 250 units above its anchored position
 * and slides down over 0.75 seconds when typing starts. It slides back up 2.75 seconds after the
 * last letter.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITypeWriter : MonoBehaviour 
{
	public float typeTime = 0.1f;
	Text _text;
	string caughtText;
	int textindex;

	public Vector2 initialPosition;
	public RectTransform rt;
	public bool animate = true;

	void Start()
	{
		rt = GetComponent<RectTransform>();
		initialPosition = rt.anchoredPosition;
		if(animate == true)
		{	rt.DOAnchorPosY(initialPosition.y + 250, 0); }
	}

	public void StartTypingLocalizedText(string which)
	{
		Debug.Log("startttyping localized text");

		if(GetComponent<LanguageManagerLocalizedText>() != null)
		{
			Debug.Log("Else not");			
			GetComponent<LanguageManagerLocalizedText>().GetText(which);
			StartTyping();
		}
		else
		{
			Debug.Log("Else");
			GetComponent<Text>().text = LanguageManager.ins.Get(which);
			StartTyping();
		}

	}

	public void StartTyping()
	{
		// Stops any earlier typing run so that a restart doesn't type two texts at once.
		CancelInvoke("TypeLetter");
		if(animate == true)
		{	rt.DOAnchorPosY(initialPosition.y, 0.75f); }
		textindex = 0;
		_text = GetComponent<Text>();
		if(_text == null)
		{	Debug.LogError("UITypeWriter couldn't find a text component"); return; }
		caughtText = _text.text;
		_text.text = "";
		Color c = _text.color;
		_text.color = new Color(c.r, c.g, c.b, 1);
		InvokeRepeating("TypeLetter", typeTime, typeTime);
	}

	void TypeLetter()
	{
		CancelInvoke("SlideAway");
		_text.text += caughtText[textindex].ToString();
		if(textindex < caughtText.Length - 1)
		{	textindex++; }
		else
		{	CancelInvoke("TypeLetter"); if(animate == true){ Invoke("SlideAway", 2.75f); } }
	}

	void SlideAway()
	{
		rt.DOAnchorPosY(initialPosition.y + 250, 1);
	}
}
