/*
 * UnityEvent carrying a string, which EditableLabel raises with the final text.
 */
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse {
	public class TextChangedEvent : UnityEvent<string> {
	}
}
