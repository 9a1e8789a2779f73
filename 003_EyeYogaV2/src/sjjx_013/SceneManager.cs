using System.Collections.Generic;using UnityEngine;using System.Collections;using UnityEngine.SceneManagement;using UnityEngine.UI;
namespace sjjx_013
{public class Scenemanager:MonoBehaviour{public void GoScene(string s)=>SceneManager.LoadScene(s);public void ExitGames(){}}}
