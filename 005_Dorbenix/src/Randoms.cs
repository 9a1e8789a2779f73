/*
 * Places clickable clones of prefabs at random spots under a UI parent and connects each clone to
 * the UI manager. For each requested spawn it tries up to 100 random anchored positions and keeps
 * the first one that has no existing element within 100 units on both axes. If no attempt
 * succeeds, that spawn is skipped, so fewer clones than requested can appear. Each clone and its
 * first child receive stereo components with a random side, and the manager's text is then set for
 * the given count.
 */
using System.Collections.Generic;
using ZhaoBuTong;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Randoms : MonoBehaviour
{
    public GameObject uiParent;

    public UIManager uIManager;

    public void RandomInstantiateEnemy0(GameObject[] enemy, int spawnCount, List<Button> btns, string[] corrects, string[] errors, int count)
    {
        int maxAttempts = 100;

        // Prefabs are drawn with repetition, so the same prefab can appear more than once.
        List<GameObject> PinAttemp = new List<GameObject>(enemy);

        for (int i = spawnCount, j = 0; j < i; j++)
        {

            bool positionValid = false;
            for (int attempt = 0; !positionValid && attempt < maxAttempts; attempt++)
            {
                float spawnXPosition = UnityEngine.Random.Range(-700f, 700f);
                float spawnYPosition = UnityEngine.Random.Range(-380f, 380f);

                if (!CheckOverlap(spawnXPosition, spawnYPosition))
                {
                    GameObject enemyPrefab;
                    int randomEnemy = UnityEngine.Random.Range(0, PinAttemp.Count);
                    enemyPrefab = PinAttemp[randomEnemy];

                    GameObject newEnemy = Instantiate(enemyPrefab, uiParent.transform);
                    newEnemy.name = enemyPrefab.name;
                    btns.Add(newEnemy.GetComponent<Button>());
                    newEnemy.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // The handler reads the Text on child 0, so every prefab needs a Text
                        // component there.
                        uIManager.onClickBtn(newEnemy.transform.GetChild(0).GetComponent<Text>().text);
                        uIManager.GetAudioSource.Play();
                    });


                    RectTransform rectTransform = newEnemy.GetComponent<RectTransform>();
                    rectTransform.anchoredPosition = new Vector2(spawnXPosition, spawnYPosition);

                    // The clone itself gets a stereo component only when the stage is not 0; its
                    // first child always gets one.
                    if (TreatManager.currentStage != 0)
                    {
                        newEnemy.AddComponent<SteroUI>();
                        var fatherUI = (Stero2D)newEnemy.GetComponent<SteroUI>();
                        fatherUI.steroObjectType = SteroObjectType.UI;
                        int randomLR = UnityEngine.Random.Range(0, 2);
                        fatherUI.steroSideSimul = randomLR == 0 ? SteroSide.left : SteroSide.right;
                    }


                    var Min = newEnemy.transform.GetChild(0).gameObject;

                    Min.AddComponent<SteroUI>();
                    var child = (Stero2D)Min.GetComponent<SteroUI>();
                    child.steroObjectType = SteroObjectType.UI;
                    child.steroLayer = SteroLayer.Default;
                    child.steroSideSimul = UnityEngine.Random.Range(0, 2) == 0 ? SteroSide.left : SteroSide.right;
                    positionValid = true;
                }
            }
        }


        BVController.SetTreatData();
        // count is 1-based: a count of 1 reads corrects[0] and errors[0].
        uIManager.randomText(corrects[count - 1], errors[count - 1]);
    }

    bool CheckOverlap(float x, float y)
    {
        // Collects every RectTransform below uiParent at any depth, including the children of
        // clones already spawned.
        RectTransform[] existingElements = uiParent.GetComponentsInChildren<RectTransform>();

        foreach (RectTransform rectTransform in existingElements)
        {
            if (rectTransform != uiParent.transform)
            {
                if (Mathf.Abs(rectTransform.anchoredPosition.x - x) < 100f && Mathf.Abs(rectTransform.anchoredPosition.y - y) < 100f)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
