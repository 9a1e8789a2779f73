/*
 * Lets the player draw freehand strokes on a UI graphic. Each press starts a new LineMesh stroke.
 * Each drag step of at least 10 local units adds a Quad that spans from the previous edge to a new
 * edge offset lineWidth on both sides of the path. SetVerticesDirty makes Unity call
 * OnPopulateMesh, which rebuilds the whole mesh from every stored quad. Leaving the graphic stops
 * drawing until the next press. LineMesh and Quad only hold stroke geometry as lists of coloured
 * UIVertex corners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Dorbenix.DuiTuLianXian
{
    public class DrawLine : MaskableGraphic, IPointerDownHandler, IDragHandler, IPointerExitHandler
    {

        /// <summary>
        /// Checked on each press: once the list holds more than this many strokes, that press
        /// clears them all.
        /// </summary>
        public int LineMaxNum = 100;


        /// <summary>
        /// 笔刷粗细
        /// </summary>
        public float lineWidth = 4.0f;//笔刷

        private List<List<UIVertex>> vertexQuadList = new List<List<UIVertex>>();

        /// <summary>
        /// 所有的Line
        /// </summary>
        private List<LineMesh> lineMesheList = new List<LineMesh>();

        //LineMesh是当前这个片 这样片存到 分得线 可以删除的模块
        private LineMesh currentLine;
        /// <summary>
        /// 最后点
        /// </summary>
        private Vector3 lastPoint;
        /// <summary>
        /// 是否是新的LineMesh
        /// </summary>
        private bool IsNewLine;

        /// <summary>
        /// 最后左边顶点
        /// </summary>
        private Vector3 lastLeftPoint;
        /// <summary>
        /// 最后右边顶点
        /// </summary>
        private Vector3 lastRightPoint;


        /// <summary>
        /// 是否移动 鼠标是否碰撞这个UI
        /// </summary>
        private bool IsHover = false;


        /// <summary>
        /// 绘制网格渲染 相当于Image 
        /// 重写了Maskable 类
        /// </summary>
        /// <param name="vh"></param>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Rebuilding from scratch each time keeps the mesh in step with lineMesheList,
            // including after it is cleared.
            vh.Clear();
            for (int i = 0; i < lineMesheList.Count; i++)
            {
                for (int j = 0; j < lineMesheList[i].Quads.Count; j++)
                {
                    // AddUIVertexQuad turns each quad's four corners into two triangles.
                    vh.AddUIVertexQuad(lineMesheList[i].Quads[j].uIVertices.ToArray());
                }
            }
        }


        private void Update()
        {
        }

        /// <summary>
        /// 按照CanvasRender类型转换屏幕坐标到本地坐标
        /// </summary>
        private Vector2 ScreenPointToLocalPointInRectangle(Vector3 screenPoint)
        {
            RectTransform rect = GetComponent<RectTransform>();
            Vector2 pos = Vector2.zero;
            // Overlay canvases need a null camera for the conversion; the camera and world-space
            // modes use the canvas camera.
            switch (canvas.renderMode)
            {
                case RenderMode.ScreenSpaceOverlay:
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, null, out pos);
                    break;
                case RenderMode.ScreenSpaceCamera:
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, canvas.worldCamera, out pos);

                    break;
                case RenderMode.WorldSpace:
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, canvas.worldCamera, out pos);
                    break;
            }
            return pos;
        }

        /*
         * 老师先讲个思路,为了做滑动更拼所以创建了Line和Quad一个永远在划线，和之前的思路使用新的 Quad 和之前老的Quad组合
         */
        public void OnPointerDown(PointerEventData eventData)
        {
            //在网格中转化为本地坐标
            lastPoint = ScreenPointToLocalPointInRectangle(eventData.position);//这个可以（屏幕坐标转换本地坐标 将会值是本地坐标位置点 Y轴会影响绘制）
            // While IsNewLine is set, OnDrag builds the quad's back edge from lastPoint instead of
            // from the stored edge.
            IsNewLine = true;
            // With more than LineMaxNum strokes, all are dropped; otherwise a new empty stroke is
            // added and becomes currentLine.
            if (lineMesheList.Count > LineMaxNum)
            {
                lineMesheList.Clear();
            }
            else
            {
                currentLine = new LineMesh();
                lineMesheList.Add(currentLine);
            }
            //鼠标在UI上方   鼠标击中 判断为true      不然为 false
            IsHover = true;

        }

        /// <summary>
        /// 判断画线      eventData 事件系统
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            //判断鼠标是否在UI上
            if (IsHover)
            {
                /*老师把这部分可以说叫做思路部分
                 *        C
                       P0*---------* P1        LeftPos
                         |         |
                     O*  |    Q    |  * E
                         |         | 
                       P2*---------* P3        RightPos    
                         D
                        
                  Q向量= DC 向量 过度到P3，P2 的中间值 这就是直线表示方法 我们只需要算出0，1，2，3 的四个点起一个四边形的作用
                   O = P0 无限接近于 P1   公式：Mathf.lerp(0,1,t)
                   E = P2 无限接近于 P3   公式：Mathf.lerp(2,3,t)
                 将这四个点连接起来就是一个四边形
                 */


                Vector3 curentPos = ScreenPointToLocalPointInRectangle(eventData.position);
                Vector3 direction = curentPos - lastPoint;
                // Moves under 10 units are ignored without updating lastPoint, so small jitters
                // build up until the pointer is 10 units away; this sets the minimum quad length.
                if (direction.magnitude < 10)
                {
                    return;
                }
                //Vector3.forward往前走  Z轴方向 叉（乘）的两个方向 垂直方向
                Vector3 axis = Vector3.Cross(direction.normalized, Vector3.forward).normalized;
                if (IsNewLine)
                {
                    // Derives the back edge from the press point, perpendicular to the first drag
                    // direction.
                    lastLeftPoint = lastPoint + axis * lineWidth;
                    lastRightPoint = lastPoint - axis * lineWidth;
                }
                // For a rightward move, (1,0,0) crossed with forward gives axis (0,-1,0); with
                // lineWidth 4, the edges sit 4 units below and above the path, 8 units apart.
                Vector3 newLeftPos = curentPos + axis * lineWidth;
                Vector3 newRightPos = curentPos - axis * lineWidth;
                //注意：UIVertex的显示顺序是逆时针， 从左上开始，Quad.cs封装到另一个类
                Quad quad = new Quad(lastLeftPoint, lastRightPoint, newRightPos, newLeftPos, this.color);
                // Corners run old edge then new edge, so neighbouring quads share an edge and the
                // stroke has no gaps.
                currentLine.AddQuad(quad);
                // Carrying the new edge and point forward makes the next quad start where this one
                // ended.
                lastLeftPoint = newLeftPos;
                lastRightPoint = newRightPos;
                lastPoint = curentPos;
                //标记顶点数据需要重建
                this.SetVerticesDirty();//重新生成网格
            }
        }

        /// <summary>
        /// Drags are ignored after the pointer leaves, even if it comes back; only a new press
        /// turns drawing on again.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            //鼠标不在了 将状态改为False
            IsHover = false;
        }
    }


    //先重写这个类  来源自MeshRender的划线方式
    public class LineMesh
    {
        /// <summary>
        /// A stroke's quads, in the order they were dragged.
        /// </summary>
        public List<Quad> Quads = new List<Quad>();

        /// <summary>
        /// 添加一个Quad
        /// </summary>
        /// <param name="quad"></param>
        public void AddQuad(Quad quad)
        {
            Quads.Add(quad);
        }
    }

    /// <summary>
    /// UI渲染网格
    /// </summary>
    public class Quad
    {
        //保存UI显示的顺序，或位置
        public List<UIVertex> uIVertices = new List<UIVertex>();

        /// <summary>
        /// Corners are stored in the order v0 to v3 and passed unchanged to AddUIVertexQuad, which
        /// triangulates 0-1-2 and 2-3-0.
        /// </summary>
        public Quad(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3, Color color)
        {

            UIVertex vertex0 = new UIVertex()
            {
                position = v0,
                color = color
            };
            UIVertex vertex1 = new UIVertex()
            {
                position = v1,
                color = color
            };
            UIVertex vertex2 = new UIVertex()
            {
                position = v2,
                color = color
            };
            UIVertex vertex3 = new UIVertex()
            {
                position = v3,
                color = color
            };
            SetUIVertices(vertex0, vertex1, vertex2, vertex3);
        }

        private void SetUIVertices(UIVertex v0, UIVertex v1, UIVertex v2, UIVertex v3)
        {
            uIVertices.Add(v0);
            uIVertices.Add(v1);
            uIVertices.Add(v2);
            uIVertices.Add(v3);

        }
    }
}
