/*
 * Types out dialogue word by word into a UI Text, split into pages that fit the box. The
 * constructor measures the text ahead of time; Animate, called repeatedly, adds one word per
 * interval and at a page end or the end of the text halts and hands control to the Interactable,
 * which resumes it via nextPage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimator
{

	private float divisor;
	private float time;
	private float timesnap;
	private Text t;
	private bool haltedAnimation=false;
	private string text;
	private string[] collection;
	private int lastWord;
	private int position = 0;
	private int page = 0;
	private int[] bookmarks;
	private Interactable origin;
	private int maxChar;
	private int[] wordEnds;

	public TextAnimator(string text,int CPS,Text t,Interactable a,string name,Text nameField)
	{
		origin = a;
		this.text = text;
		this.t = t;
		breakText ();
		nameField.text = name;
		SetCPS (CPS);
		time = Time.time;
		timesnap = Time.time;
	}

	private void SetCPS(int CPS)
	{
		this.divisor = 1.0f / CPS;	
	}

	private void findMaxChar()
	{
		t.text = this.text;
		maxChar = t.cachedTextGenerator.characterCountVisible;

		do 
		{
		
		} while(maxChar <text.Length);
	}

	/// <summary>
	/// Builds the text one word at a time in the Text, forcing a layout so its visible character
	/// count is current; the word that first overflows starts a new page, and bookmarks[page] holds
	/// that word's index. With words A, B, C where C overflows, bookmarks becomes 2 then 3.
	/// </summary>
	private void breakText()
	{
		this.collection = this.text.Split (' ');
		this.lastWord = collection.Length-1;
		this.text = string.Empty;
		bookmarks = new int[collection.Length];
		wordEnds = new int[collection.Length];

		for (int i = 0; i <= lastWord; i++) 
		{
			collection [i] = i < lastWord ? collection[i] + " " : collection[i];
			text += collection[i];
			t.text = text;
			wordEnds [i] = text.Length;
			Canvas.ForceUpdateCanvases ();
			if (text.Length > t.cachedTextGenerator.characterCountVisible)
			{
				text = collection[i];//the overflowing word opens the next page
				bookmarks [page] = i;
				page += 1;
			}
			t.text = string.Empty;
		}
		//last but not least the bookmark for the last page.
	bookmarks [page] = lastWord+1;
		page = 0;
		this.text = string.Empty;
	}

	public void Animate()
	{
		time = Time.time - timesnap;
		// The speed is re-read every call, so changes in ActionDisplay apply mid-line.
		SetCPS (ActionDisplay._AD.getCPS());
		if (!haltedAnimation) 
		{
			if (time > divisor && position <= this.lastWord &&bookmarks[page] >position ) 
			{
				text = text + collection[position] ;
				t.text = text;
				this.position++;
				timesnap = Time.time;
			}
			else if(time > divisor && position <= this.lastWord &&bookmarks[page] <= position)
			{
				haltedAnimation=true;
				this.origin.nextPage();
			}
			else if(position>this.lastWord)
			{
				this.haltedAnimation=true;
				this.origin.nextSay();
			}
		}


	}

	public void nextPage()
	{
		time = Time.time;
		timesnap = Time.time;

		this.page += 1;
		text = string.Empty;
		this.haltedAnimation = false;

	}
}
