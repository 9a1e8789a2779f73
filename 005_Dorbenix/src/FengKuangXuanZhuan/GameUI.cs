/*
 * An empty MonoBehaviour that declares no fields or methods of its own.
 */
namespace FengKuangXuanZhuan
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class GameUI : MonoBehaviour
    {
    }
}
