/*
 * An empty Unity component that declares no fields or behaviour.
 */
using uk.co.brirodex.pocketuniverse.game;
using UnityEngine;
using UnityEngine.UI;

public class GasGiantJournalEntry : MonoBehaviour {
    
}
