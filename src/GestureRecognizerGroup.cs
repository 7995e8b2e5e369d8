/*
 * Combines several gesture recognizers into one: each Update passes the same pointer list to every
 * member in list order, and the group is active when at least one member is; with no members it
 * stays inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class GestureRecognizerGroup : GestureRecognizer
{
	private List<GestureRecognizer> recognizers;

	public GestureRecognizerGroup()
	{
		recognizers = new List<GestureRecognizer>();

		Type = GestureType.GestureRecognizerGroup;
	}

	public List<GestureRecognizer> Recognizers
	{
		get { return recognizers; }
	}

	public override void Update(List<Pointer> pointers)
	{
		active = false;

		foreach(GestureRecognizer recognizer in recognizers)
		{
			recognizer.Update(pointers);

			if (recognizer.IsActive())
			{
				active = true;
			}
		}
	}

	public void AddGestureRecognizer(GestureRecognizer recognizer)
	{
		recognizers.Add(recognizer);
	}

	public void RemoveGestureRecognizer(GestureRecognizer recognizer)
	{
		recognizers.Remove(recognizer);
	}
}
