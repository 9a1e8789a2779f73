/*
 * Spawns one random fish under parent at the left or right spawn point, raised by up to 50 units.
 * It sets the fish's direction, type, score and speed, then starts it moving. Btn calls this
 * repeatedly through InvokeRepeating.
 */
using UnityEngine;

namespace sjjx_009
{
    public class BornPrefab : MonoBehaviour
    {
        public Transform bornLeft;
        public Transform bornRight;
        public Transform parent;
        public GameObject[] fishArr;

        public void BornFish()
        {


            // 0 spawns on the left and swims right; 1 spawns on the right and swims left.
            int moveType = Random.Range(0, 2);          
            // Types 0 to 4 index fishArr, so fishArr needs at least five prefabs.
            int fishType = Random.Range(0, 5);          
            float diffHeight = Random.Range(0.0f, 50.0f);

            GameObject go = GameObject.Instantiate(fishArr[fishType], parent);

            if (go == null)
            {
                Debug.LogError("GameObject is Null");
                return;
            }
            
            Fish fish = go.GetComponent<Fish>();

            fish.moveType = moveType;
            fish.FishType = fishType;           

            if (fish.moveType == 0) {
                fish.transform.position = new Vector3(bornLeft.position.x,
                    bornLeft.position.y + diffHeight,
                    bornLeft.position.z);

                // A 180° turn about Y makes a left-spawned fish face right.
                fish.transform.Rotate(0, 180, 0);
            }
            else {
                fish.transform.position = new Vector3(bornRight.position.x,
                    bornRight.position.y + diffHeight,
                    bornRight.position.z);
            }


            // These scores match Constans.FishScore0 to FishScore4.
            switch (fish.FishType)
            {
                case 0:
                    {
                        fish.score = 5;
                    }
                    break;
                case 1:
                    {
                        fish.score = 10;
                    }
                    break;
                case 2:
                    {
                        fish.score = 20;
                    }
                    break;
                case 3:
                    {
                        fish.score = 50;
                    }
                    break;
                case 4:
                    {
                        fish.score = 100;
                        // Type 4 gets an extra 180° turn, so from the left it ends up turned 360°
                        // and from the right 180°.
                        fish.transform.Rotate(0, 180, 0);
                    }
                    break;
            }

            // World units per second; Fish.Update scales this by deltaTime.
            float speed = Random.Range(100f, 200f);


            fish.moveSpeed = speed;
            fish.isFishing = true;
        }
    }
}
