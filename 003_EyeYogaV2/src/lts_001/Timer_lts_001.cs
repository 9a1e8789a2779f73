/*
 * Drains a Slider by 0.0001 every frame while GameManager is neither paused nor over. When the
 * value reaches zero it sets GameManager.IsOver, and GameManager.Update then decides win or loss.
 */
namespace lts_001 {
    using UnityEngine;
    using UnityEngine.UI;
    public class Timer_lts_001 : SingleTemplate_lts_001<Timer_lts_001> 
    {
        private Slider _slider;
        public float SliderValue{
            get{
                // Looked up lazily because the getter may run before Start. The setter assumes the
                // getter or Start has already set _slider.
                if(!_slider){
                    _slider = GetComponent<Slider>();
                }
                return _slider.value;
            }
            set{
                _slider.value = value; 
            }
        }

        void Start()
        {
            _slider = GetComponent<Slider>();
        }

        // Update is called once per frame
        void Update()
        {

            if (!GameManager.IsPause && !GameManager.IsOver)
            {
                // The drain is per frame, not per second. From 1, it takes 10,000 frames.
                _slider.value -= 0.0001f;
            }
            if (_slider.value <= 0)
            {
                GameManager.IsOver = true;
        }
        }
    }
}
