using UnityEngine;

namespace CaiSeXianTiao
{
	/// <summary>
	/// Stars effect.
	/// </summary>
	[DisallowMultipleComponent]
	public class StarsEffect : MonoBehaviour
	{
		Vector3 tempPosition;

		[Range (-50.0f, 50.0f)]
		public float starEffectZPosition = -5.0f;

		/// <summary>
		/// The stars effect prefab.
		/// </summary>
		public GameObject starsEffectPrefab;

		/// <summary>
		/// Create stars effect.
		/// </summary>
		public void CreateStarsEffect ()
		{
			tempPosition = transform.position;
			// Only z is replaced, so the effect keeps this object's x and y.
			tempPosition.z = starEffectZPosition;
			GameObject starEffect = Instantiate (starsEffectPrefab, tempPosition, Quaternion.identity) as GameObject;
			// Parenting ties the effect to this object, so destroying this object also destroys
			// the effect.
			starEffect.transform.parent = transform;
		}
	}
}
