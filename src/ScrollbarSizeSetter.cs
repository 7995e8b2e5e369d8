using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes Size every frame because ScrollRect resizes the scrollbar handle itself and would
/// otherwise override it.
/// </summary>
[RequireComponent(typeof(Scrollbar))]
public class ScrollbarSizeSetter : MonoBehaviour {

	public float Size;

	Scrollbar scrollbar;

	void Awake() {
		scrollbar = GetComponent<Scrollbar>();
	}
	
	// Update is called once per frame
	void Update () {
		scrollbar.size = Size;
	}
}
