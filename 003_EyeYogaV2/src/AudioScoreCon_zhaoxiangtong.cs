/*
 * On start, sets the main camera's audio volume from the stored background level and clears the
 * last game score.
 */
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;
public class AudioScoreCon_zhaoxiangtong : MonoBehaviour
{
	void Start()
	{
		Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
		TreatManager.LastGameScore = 0;
	}
}
