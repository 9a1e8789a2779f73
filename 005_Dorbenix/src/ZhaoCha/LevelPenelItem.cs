/// <summary>
/// 找茬章节弹窗控制
/// </summary>
namespace ZhaoCha
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.AddressableAssets;
    using UnityEngine.ResourceManagement.AsyncOperations;
    using UnityEngine.UI;

    /// <summary>
    /// A level button in the chapter popup. Its level number comes from its position among
    /// siblings, and it greys out while locked. When clicked on an unlocked level, it loads the
    /// prefab named by str and starts a 60-second round through MainAction.instance.
    /// </summary>
    public class LevelPenelItem : MonoBehaviour
    {
        //弹窗的图片
        public string str;

        private GameObject pre;

        /// <summary>
        /// 序列
        /// </summary>
        public int index;

        private void OnEnable()
        {
            StartCoroutine(OnEnableRoutine());
        }

        private IEnumerator OnEnableRoutine()
        {
            yield return new WaitForSeconds(0.1f); // 等待0.1秒，确保所有子物体的顺序已经设置好
            // Position is zero-based, so the third child becomes level 3.
            index = this.transform.GetSiblingIndex() + 1;
            //判断一下自己是否解锁
            if (index <= MainAction.instance.currentLevel)
            {
                // Unlocked levels are shown in full colour.
                this.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                if (MainAction.instance.currentLevel <= index)
                {
                    MainAction.instance.currentLevel = index;
                }
                //当前解锁
                this.transform.Find("img").GetComponent<Button>().enabled = false;
            }
            else
            {
                this.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);

                // The inner img Button is enabled only while the level is locked and disabled once
                // it is unlocked.
                this.transform.Find("img").GetComponent<Button>().enabled = true;
            }
        }

        private void Start()
        {
            this.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Clicks on locked levels do nothing here.
                if (MainAction.instance.currentLevel >= index)
                {
                    // The prefab is loaded once per item and cached in pre; WaitForCompletion
                    // blocks until Addressables finishes, so Result is ready on the next line.
                    if (pre == null)
                    {
                        AsyncOperationHandle<GameObject> op;
                        op = Addressables.LoadAssetAsync<GameObject>("Assets/Games/116ZhaoCha/LevelPre/" + str + ".prefab");
                        op.WaitForCompletion();
                        pre = op.Result;
                    }

                    // The level goes under the object named zbtgamepar, where MainAction expects
                    // it as child 0 both at level end and at time-out.
                    var game = GameObject.Instantiate(pre, GameObject.Find("zbtgamepar").transform);
                    game.name = str;

                    MainAction.instance.nextUI.SetActive(false);
                    // Starting a level hides the chooser, resets the clock to 60 and resumes it,
                    // and records the level being played so that finishing it can unlock the next.
                    MainAction.instance.timeCount = 60;
                    MainAction.instance.isTime = true;
                    MainAction.instance.currentTempLevel = index;
                    BVController.UI.SetGuanKaText(MainAction.instance.currentTempLevel.ToString());
                }
            });
        }

        private void Update()
        {
        }
    }
}
