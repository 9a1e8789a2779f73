/*
 * Pulses this object's material alpha between 0 and 1 on a sine wave while keeping its colour.
 */
using UnityEngine;

namespace sjjx_013
{
    /*
     闪烁效果
    */
    public class blink : MonoBehaviour
    {
        private float speed = 8;
        private float elapsedTime = 0;

        Color choiceColor;//闪烁颜色

        void Start()
        {
            //获取颜色属性并保存
            choiceColor = GetComponent<Renderer>().material.color;
 
        }

        void Update()
        {
            //设置背景颜色变化方式
            elapsedTime += Time.deltaTime * speed;
            // Wrapping the phase at 2π keeps the value small. At speed 8, one full pulse takes
            // 2π/8, about 0.79 seconds.
            elapsedTime %= 2 * Mathf.PI;
            float alpha = Mathf.Sin(elapsedTime) * 0.5f + 0.5f;
            choiceColor.a = alpha;//改变颜色的alpha透明度分量
            GetComponent<Renderer>().material.color = choiceColor;
        }

    }

}
