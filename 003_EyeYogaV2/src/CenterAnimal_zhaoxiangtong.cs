/*
 * Holds the sprite index of the centre animal, which every button's index is compared against.
 */
using UnityEngine;

public class CenterAnimal_zhaoxiangtong : MonoBehaviour {

	public int index;

}
