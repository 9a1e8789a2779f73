using System.Collections;using System.Linq;using System.Reflection;using System;using System.Threading;using System.Threading.Tasks;using UnityEngine;using Assembly = System.Reflection.Assembly;using Debug = UnityEngine.Debug;using Module = System.Reflection.Module;
namespace sjjx_013
{public class playerMark:MonoBehaviour{public GameObject mark;void Start(){}void Update(){}void LateUpdate(){Quaternion objAngle=mark.transform.rotation;objAngle=Quaternion.Euler(new Vector3(90,transform.eulerAngles.y,0));mark.transform.rotation=objAngle;}}}
