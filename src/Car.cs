using UnityEngine;

/// <summary>
/// Script on each player truck; gameplay reaches the truck's AudioSource through it.
/// </summary>
public class Car : MonoBehaviour {
}
