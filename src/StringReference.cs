/*
 * Wraps a string in a class so every holder shares one mutable Text value.
 */
using UnityEngine;

public class StringReference
{
	public StringReference (string text)
	{
		Text = text;
	}

	public string Text { get; set; }
}
