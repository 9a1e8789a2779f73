/*
 * Resolves an egg's 2D trigger contacts by the other object's name and reports each outcome to the
 * Sjjx_010_MainAction on the object named EventSystem. A basket contact scores a catch, a ground
 * contact costs a point and spawns a broken-egg effect, and both schedule the next egg and destroy
 * this egg.
 */
using UnityEngine;
using EyeYogaV2.Engine;

public class Sjjx_010_EggAction : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Contains("BasketImage"))
        {

            // 加分
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().AddScore(1);
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().DelayCreatEgg();

            //删除自己
            Destroy(this.gameObject);
        }
        else if (other.name.Contains("GroundPlane"))
        {
            // Passing false as the second argument skips the level-clear check in GameState.
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().ReduceScore(1,false);
            GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().DelayCreatEgg();

            // 碎蛋
            GameObject broken = Instantiate(GameObject.Find("EventSystem").GetComponent<Sjjx_010_MainAction>().brokenEggAnimatePrefab);
            // A missing Sound_Sound entry falls back to "0", which mutes the effect.
            broken.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            broken.transform.SetParent(this.gameObject.transform.parent);
            broken.transform.position = transform.position;
            Destroy(broken, 1.5f); // 碎蛋
            // 删除自己
            Destroy(this.gameObject);
        }

        // This is tested apart from the branches above, so a desImg contact destroys the egg
        // without any score change.
        if(other.gameObject.name == "desImg")
        {
            Destroy(this.gameObject);
        }
    }
}
