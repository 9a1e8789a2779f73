using System.Collections;using System.Collections.Generic;using UnityEngine;
namespace sjjx_013
{public class _TriggerEvents:MonoBehaviour{public string enterText,exitText;void OnTriggerEnter(Collider other){SendMessageUpwards("GetMessage",enterText,SendMessageOptions.DontRequireReceiver);PlayerController.instance.GetMessage(enterText);}void OnTriggerExit(Collider other){SendMessageUpwards("GetMessage",exitText,SendMessageOptions.DontRequireReceiver);PlayerController.instance.GetMessage(exitText);}}}
