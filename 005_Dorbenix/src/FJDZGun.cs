/*
 * Spawns bullets at the gun's position on a repeating timer. Each bullet's sound volume comes from
 * the UI settings, and each gets a Stero2D component configured from BVController.
 */
using UnityEngine;

public class FJDZGun : MonoBehaviour
{
    public GameObject bullet;
    public float rate = 0.2f;

    public void fire()
    {
        GameObject stereGo = GameObject.Instantiate(bullet, transform.position, Quaternion.identity) as GameObject;
        stereGo.GetComponent<AudioSource>().volume = FJDZGameManager._instance.iAction.sound_sound;
        stereGo.GetComponent<AudioSource>().Play();

        stereGo.AddComponent<JALLERO.Stero.Stero2D>();
        JALLERO.Stero.Stero2D stero2D = stereGo.GetComponent<JALLERO.Stero.Stero2D>();
        stero2D.steroOffset = BVController.checkData.disPix;
        stero2D.steroSideSimul = JALLERO.Stero.SteroSide.Right;
        BVController.SetTreatDataOne(stero2D);
    }

    public void openFire()
    {
        // The first shot comes after one second, then one every rate seconds until stopFire.
        InvokeRepeating("fire", 1, rate);
    }

    public void stopFire()
    {
        CancelInvoke("fire");
    }
}
