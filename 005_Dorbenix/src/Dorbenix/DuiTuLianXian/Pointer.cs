/*
 * Lets a node be dragged onto another node to link them with Line objects. OnBeginDrag creates a
 * preview line, OnDrag stretches and turns it toward the mouse, and OnEndDrag destroys it. When
 * released over another Pointer, OnEndDrag then calls StartDiGui to build the real links.
 * StartDiGui raycasts from node to node toward the target, so each Pointer the ray meets on the
 * way gets its own segment, stored on its start node through AddLine. CreateLine sets the shared
 * currentRectTransform and the drag handlers act on it, so OnBeginDrag must precede the other two.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Dorbenix.DuiTuLianXian
{
    public class Pointer : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Height of preview lines and StartDiGui segments; lineWidth below is read only by
        /// Line.SetLinePosition.
        /// </summary>
        public static float LINE_WIDTH = 0.1f;

        /// <summary>
        /// When false, all three drag handlers do nothing, so no line can start from this pointer.
        /// </summary>
        public bool IsCanLink = true;
        /// <summary>
        /// 线的宽度
        /// </summary>
        public float lineWidth = 10;

        public Color lineColor = Color.red;

        public int Id;

        [SerializeField]
        private List<Line> lines = new List<Line>();

        //正在拖拽的线
        private Line currentDrawLine;

        //当前拖拽线的RectTransform
        private RectTransform currentRectTransform;

        public int LinesCount
        {
            get
            {
                return lines.Count;
            }
        }

        //递归次数
        private int currentCount = 0;

        /// <summary>
        /// Cap on StartDiGui depth. currentCount counts calls on the instance where the walk
        /// started, and is reset to zero on reaching the target or passing this cap.
        /// </summary>
        private int maxCount = 100;



        //开始拖拽的时候就调用创建线条
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (IsCanLink)
                currentDrawLine = CreateLine();
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (IsCanLink)
            {
                // Vector from this pointer to the mouse in world space. With the pointer at (0,0)
                // and the mouse at (3,4), the preview gets length 5 and an angle of about 53.13
                // degrees.
                Vector3 dir = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition) - this.transform.position;
                var pos = new Vector3(dir.x, dir.y, 0);
                currentRectTransform.sizeDelta = new Vector2(pos.magnitude, Pointer.LINE_WIDTH);//设置宽高 (长 就是 当前线起点到鼠标点的距离)
                                                                                                // 设置当前行的角度
                var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                currentRectTransform.localRotation = Quaternion.Euler(0, 0, angle);//这个角度就是当前顶点到鼠标位置时候的角度
            }


        }

        //结束拖拽的时候销毁
        public void OnEndDrag(PointerEventData eventData)
        {
            if (IsCanLink)
            {
                // pointerEnter is the object under the cursor at release. The preview line is
                // destroyed on every path because it was never added to a list; real links come
                // only from StartDiGui.
                if (eventData.pointerEnter != null)
                {
                    Pointer endPointer = null;
                    if (eventData.pointerEnter.GetComponent<Pointer>())
                    {
                        endPointer = eventData.pointerEnter.GetComponent<Pointer>();

                        if (endPointer != this)
                        {
                            ///连成功了 销毁之前拉的线
                            Destroy(this.currentRectTransform.gameObject);
                            StartDiGui(endPointer, this);
                        }
                        else
                        {
                            Destroy(this.currentRectTransform.gameObject);
                        }

                    }
                    else
                    {
                        Destroy(this.currentRectTransform.gameObject);
                    }

                }
                else
                {
                    Destroy(this.currentRectTransform.gameObject);
                }

            }

        }


        //开始递归
        public void StartDiGui(Pointer otherPinter, Pointer originPointer)
        {
            // Walks from originPointer toward otherPinter one hit at a time. Take A, B, C in a
            // row, dragging A onto C: the ray from A hits B and adds A–B. The call then repeats
            // from B, hits C, adds B–C and stops, because C is the target.
            currentCount++;
            if (currentCount > maxCount)
            {
                currentCount = 0;
                return;
            }

            // 检测射线  再从 当前的 原始点 到 另外的结束点 做距离计算来发射射线   这个射线可以获取到 被检测到的所有的。
            originPointer.GetComponent<BoxCollider2D>().enabled = false;
            var dir = otherPinter.transform.position - originPointer.transform.position;
            RaycastHit2D ray = Physics2D.Raycast(originPointer.GetComponent<RectTransform>().position, dir);
            originPointer.GetComponent<BoxCollider2D>().enabled = true;

            Pointer pointer = null;

            //如果是可以要加的线  那么画线
            if (ray.transform.GetComponent<Pointer>())
            {
                pointer = ray.transform.GetComponent<Pointer>();
                if (!IsLink(pointer, originPointer))
                {
                    // The segment is created on, parented under and owned by the origin, and
                    // creating it also repoints that pointer's currentRectTransform.
                    Line _line = originPointer.CreateLine();
                    var rect = _line.GetComponent<RectTransform>();
                    dir = pointer.transform.position - originPointer.transform.position;
                    rect.sizeDelta = new Vector2(dir.magnitude, Pointer.LINE_WIDTH);
                    // 设置当前行的角度
                    var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    rect.localRotation = Quaternion.Euler(0, 0, angle);
                    _line.SetLineStartAndEnd(originPointer, pointer);
                    originPointer.AddLine(_line);
                    if (!pointer.Equals(otherPinter))
                    {
                        StartDiGui(otherPinter, pointer);
                    }
                    else
                    {
                        currentCount = 0;
                        Debug.Log("碰到相同的");
                    }
                }
                else
                {
                    //连接有链接关系  那么啥都不做 继续递归
                    if (!pointer.Equals(otherPinter))
                        StartDiGui(otherPinter, pointer);
                    else
                        currentCount = 0;
                }
            }
        }


        /// <summary>
        /// Searches both pointers' lists for a line joining them in either direction, so a link
        /// made from either end counts as existing.
        /// </summary>
        public bool IsLink(Pointer otherPinter, Pointer originPointer)
        {
            var lines = otherPinter.GetLines();
            if (lines.Find((x) => x.startPointer.Equals(originPointer)) != null)
            {
                return true;
            }

            if (lines.Find((x) => x.endPointer.Equals(originPointer)) != null)
            {
                return true;
            }

            lines = originPointer.GetLines();
            if (lines.Find((x) => x.startPointer.Equals(otherPinter)) != null)
            {
                return true;
            }
            if (lines.Find((x) => x.endPointer.Equals(otherPinter)) != null)
            {
                return true;
            }

            return false;
        }


        //---------------- 行处理相关

        public List<Line> GetLines()
        {
            return lines;
        }
        public void AddLine(Line line)
        {
            // The owner is set before adding so Line.UndoLine can later remove the line from this
            // list; LevelManager.CommonDo is told of each new link.
            line.SetOwner(this);
            lines.Add(line);

            LevelManager.Instance.CommonDo(line);
        }


        public void UnDoLine(Line line)
        {
            if (lines.Contains(line))
            {
                lines.Remove(line);
            }
        }

        /// <summary>
        /// Only empties the list; PointerGroup.ClearMap destroys the line objects.
        /// </summary>
        public void ClearMap()
        {
            this.lines.Clear();
        }

        public Line CreateLine()
        {
            var lineObj = new GameObject("line_" + lines.Count.ToString());
            lineObj.SetActive(false);

            RectTransform rect = lineObj.AddComponent<RectTransform>();  //用于控制目前的这条线的rect

            // 设置中心点在左侧
            rect.pivot = new Vector2(0, 0.5f);
            rect.localScale = Vector3.one;

            // 设置父物体
            rect.SetParent(this.transform);

            // 设置位置
            rect.position = this.transform.position;

            // 设置宽高
            rect.sizeDelta = Vector2.zero;

            currentRectTransform = rect;


            var _image = lineObj.AddComponent<Image>();
            _image.color = this.lineColor;
            // With raycastTarget off, lines catch no pointer events, so at drag end pointerEnter
            // finds the Pointer under a line rather than the line.
            _image.raycastTarget = false;

            var _line = lineObj.AddComponent<Line>();
            _line.gameObject.SetActive(true);
            // The line has no endpoints or owner yet; callers set them and call AddLine.
            return _line;

        }
    }
}
