/*
 * Holds the sprite index that RefreshAnimal gives one surrounding animal.
 */
using UnityEngine;

public class Animal_zhaoxiangtong : MonoBehaviour
{

	public int index;

}
