/*
 * Extends Unity's standalone input module so that, after the usual mouse and keyboard handling, a
 * gaze point drives UI events. Each frame while BVEyeTracer.ctx.isTrace is set, it raycasts from
 * BVEyeTracer.tracerX and tracerY. It sends enter to every hit object and exit to objects hit last
 * frame but not now. Dwell clicking keeps a timer per hit object: gaze adds time, looking away
 * drains it at quarter speed, reaching t_click fires up and click, and falling below zero cancels.
 * Progress on Button targets is published in clickRingProcess, which BVEyeTracer turns into a ring
 * color.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BvInputModule : StandaloneInputModule
{
    public BVEyeTracer eyeTracer;

    /// <summary>
    /// Objects hit by this frame's raycast; at the start of the next frame they are copied into
    /// pointer_enter_prev_list to detect exits.
    /// </summary>
    public List<GameObject> pointer_enter_curr_list = new List<GameObject>();
    public List<GameObject> pointer_enter_prev_list = new List<GameObject>();
    public List<GameObject> pointer_exit_list = new List<GameObject>();
        
    /// <summary>
    /// Dwell threshold in seconds; with the default 0.1 a target fires after about 0.1 s of
    /// accumulated gaze.
    /// </summary>
    public float t_click = 0.1f;
    /// <summary>
    /// Objects under dwell with their accumulated gaze time; entries persist across frames until
    /// they fire or are cancelled.
    /// </summary>
    public List<EyeTracerTarget> targets = new List<EyeTracerTarget>();
    public List<EyeTracerTarget> targetsFire = new List<EyeTracerTarget>();
    public List<EyeTracerTarget> targetsCancel = new List<EyeTracerTarget>();
    public List<EyeTracerTarget> targetsDown = new List<EyeTracerTarget>();

    /// <summary>
    /// Share of the dwell threshold reached by the leading Button target, from 0 up to 1 on the
    /// frame one fires.
    /// </summary>
    public static float clickRingProcess = 0;//鼠标点击动画持续度

    public override void Process()
    {
        // 执行父类操作，如 鼠标位置 拖拽什么的
        base.Process();

        // 开始真正的视线检测
        ProcessEyeTracerInput();
    }

    private void ProcessEyeTracerInput()
    {
        if (!BVEyeTracer.ctx.isTrace)
        {
            return;
        }

        // A fresh pointer is built every frame, so no press state carries over between frames;
        // every event is sent as a left button.
        PointerEventData pointer = new PointerEventData(eventSystem);
        pointer.position = new Vector2(BVEyeTracer.tracerX, BVEyeTracer.tracerY);
        pointer.eligibleForClick = true;
        pointer.button = PointerEventData.InputButton.Left;

        List<RaycastResult> raycastResults = new List<RaycastResult>();//视线射线检测的结果

        eventSystem.RaycastAll(pointer, raycastResults);

        //result   用于检测是OnPointerEnter 还是 OnPointerExit
        PointerEnterAndExit(pointer, raycastResults);
        //被点击的对象事件触发
        PointerClick(pointer, raycastResults);
    }

    // 判断视线进入和退出的目标
    private void PointerEnterAndExit(PointerEventData pointer, List<RaycastResult> raycastResults)
    {
        pointer_enter_prev_list.Clear();
        pointer_exit_list.Clear();

        // 将当前enter的节点转义存入 pointer_enter_prev_list
        foreach (GameObject go in pointer_enter_curr_list)
        {
            pointer_enter_prev_list.Add(go);
        }

        // 重置引用 pointer_enter_curr_list
        pointer_enter_curr_list.Clear();

        // 将射线结果存入 pointer_enter_curr_list
        foreach (RaycastResult result in raycastResults)
        {
            pointer_enter_curr_list.Add(result.gameObject);
        }

        // 判断 退出的 目标
        // 如果上次 enter 有目标在这次 nter 中没有就退出
        foreach (GameObject go in pointer_enter_prev_list)
        {
            // Despite its name, isContain stays true only when go is absent from the current hits,
            // which marks go as exited.
            bool isContain = true;
            foreach (GameObject goo in pointer_enter_curr_list)
            {
                if (go == goo)
                {
                    isContain = false;
                    break;
                }
            }

            if (isContain)
            {
                pointer_exit_list.Add(go);
            }
        }

        // 触发 enter
        foreach (GameObject go in pointer_enter_curr_list)
        {
            // Enter is sent again every frame to every object still hit, not only to new ones;
            // ExecuteHierarchy goes up the parents to the first handler.
            ExecuteEvents.ExecuteHierarchy(go.gameObject, pointer, ExecuteEvents.pointerEnterHandler);
        }

        // 触发 exit
        foreach (GameObject go in pointer_exit_list)
        {
            ExecuteEvents.ExecuteHierarchy(go.gameObject, pointer, ExecuteEvents.pointerExitHandler);
        }
    }

    private void PointerClick(PointerEventData pointer, List<RaycastResult> raycastResults)
    {
        targetsFire.Clear();
        targetsCancel.Clear();
        targetsDown.Clear();
        // 衰减
        foreach (EyeTracerTarget target in targets)
        {
            // Targets not hit this frame lose a quarter of the frame time. For example, a target
            // at 0.08 s that is looked away from for 0.4 s drops to -0.02 and is cancelled.
            bool isContain = false;
            foreach (RaycastResult result in raycastResults)
            {
                if (target.gameObject == result.gameObject)
                {
                    isContain = true;
                    break;
                }
            }

            if(!isContain)
            {
                target.t_click -= Time.deltaTime * 0.25f;
            }
        }

        // 补充
        foreach (RaycastResult result in raycastResults)
        {
            bool isContain = false;
            foreach (EyeTracerTarget target in targets)
            {
                if (result.gameObject == target.gameObject)
                {
                    target.t_click += Time.deltaTime;
                    isContain = true;
                    break;
                }
            }

            if (!isContain)
            {
                // A newly hit object starts at zero and gets pointer down at once; it only gains
                // time on later frames.
                EyeTracerTarget target = new EyeTracerTarget();
                target.gameObject = result.gameObject;
                target.t_click = 0;
                targets.Add(target);
                targetsDown.Add(target);
            }
        }

        // 判断
        foreach (EyeTracerTarget target in targets)
        {
            // This check runs after both growth and decay, so an entry either fires or cancels,
            // never both, and a new entry at exactly 0 does neither.
            if (target.t_click >= t_click)
            {
                targetsFire.Add(target);
            }
            else if (target.t_click < 0)
            {
                targetsCancel.Add(target);
            }
        }

        // 删除
        foreach (EyeTracerTarget target in targetsFire)
        {
            // Removed entries start over at zero if the gaze hits them again, which sends a new
            // pointer down.
            targets.Remove(target);
        }
        foreach (EyeTracerTarget target in targetsCancel)
        {
            targets.Remove(target);
        }

        foreach(var v in targetsDown)
        {
            // Earlier handlers this frame may have destroyed or deactivated the object, so it is
            // checked before sending.
            if(v.gameObject!=null&&v.gameObject.activeSelf)
            {
                ExecuteEvents.ExecuteHierarchy(v.gameObject, pointer, ExecuteEvents.pointerDownHandler);
            }
        }

        // A cancelled dwell gets only pointer up, releasing the press without a click.
        foreach (var v in targetsCancel)
        {
            if (v.gameObject != null && v.gameObject.activeSelf)
            {
                ExecuteEvents.ExecuteHierarchy(v.gameObject, pointer, ExecuteEvents.pointerUpHandler);
            }
        }

        foreach (var v in targetsFire)
        {
            if (v.gameObject != null && v.gameObject.activeSelf)
            {
                ExecuteEvents.ExecuteHierarchy(v.gameObject, pointer, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.ExecuteHierarchy(v.gameObject, pointer, ExecuteEvents.pointerClickHandler);
            }
        }

        // Only objects carrying a Button drive the ring, so gazing at plain images does not fill
        // it.
        System.Func<EyeTracerTarget, bool> predicate = t => t.gameObject!=null && t.gameObject.GetComponent<Button>()!=null ;

        var fireArr = targetsFire.Where(predicate);
        var targetArr = targets.Where(predicate);

        if (fireArr.Count()>0)
        {
            clickRingProcess = 1;
        }
        else if (targetArr.Count()>0)
        {
            // Entries left in targets lie between 0 and t_click, so the ratio is in [0, 1). For
            // example, with t_click 0.1 and the best Button target at 0.06 s, the ratio is 0.6.
            clickRingProcess = targetArr.Select(t => t.t_click).Max() / t_click;
        }
        else
        {
            clickRingProcess = 0;
        }
    }

    #region 事件绑定 DEV使用的方式在这里不允许使用 否则EyeTacer会报错

    /// <summary>
    /// Dwell record for one object; t_click can go briefly negative before the cancel step removes
    /// the record.
    /// </summary>
    public class EyeTracerTarget
    {
        public GameObject gameObject;
        public float t_click; // 触发时间
    }

    public void OnImage0Click()
    {
    }

    public void OnImage0Enter()
    {
    }

    public void OnImage0Exit()
    {
    }

    #endregion
    private IEnumerator SetBlack()
    {
        yield return new WaitForSeconds(1);
    }
}
