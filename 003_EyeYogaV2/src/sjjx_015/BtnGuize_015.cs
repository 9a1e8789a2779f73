/*
 * Flips one stored flag and applies it to the given object, so the first call shows it. The flag
 * is shared by every object passed in.
 */
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_015
{
    public class BtnGuize_015 : MonoBehaviour
    {
        private bool isRegulation = false;

        public void RegulationCon(GameObject g)
        {
            if(isRegulation==false){
                isRegulation = true;
            }else{
                isRegulation = false;
            }
            g.SetActive(isRegulation);
        }
    }
}
