/*
 * Plays the goal sound when a ball tagged "Balls" hits this object and marks that ball as
 * removable; goals by balls with a positive id are reported to TableUIManager for scoring.
 */
using DG.Tweening;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class Cube : MonoBehaviour {

    public AudioClip BallinEffect;

    // Use this for initialization
    public void Start () {
        GetComponent<AudioSource>().volume = TableUIManager.Ins.sound_sound;
        GetComponent<AudioSource>().clip = BallinEffect;
    }
    private void OnCollisionEnter(Collision other)
    {


        Debug.Log("进球，播放进球音效 tag : " + other.gameObject.tag +" , name "+ other.gameObject.name);
        if (other.gameObject.tag.Equals("Balls"))
        {
            //播放音效
            GetComponent<AudioSource>().Play();
            BallScript ballScript = other.gameObject.GetComponent<BallScript>();
            ballScript.isAlowRemove = true;
            // A ball with id 0 still plays the sound and is marked removable, but adds no goal
            // point.
            if (ballScript.ballId > 0)
            {
                TableUIManager.Ins.SetJinQiuText();
            }
        }
    }
}
