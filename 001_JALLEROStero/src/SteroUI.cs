/*
 * Ties a UI element to its left and right copies, Left0 and Right0. It registers with
 * SteroController.Container2D for its lifetime. Each frame it refreshes eye state, position and
 * offset. For text elements, it also mirrors the text settings onto both copies.
 */
using UnityEngine;
using UnityEngine.UI;
namespace JALLERO.Stero
{
    public class SteroUI : Stero2D
    {
        void Awake()
        {
            SteroController.Container2D.Add(this);
        }

        void Start()
        {
            Init();
            CalculateScale();
        }

        void OnEnable()
        {
            SetEyeState();
        }

        void Update()
        {
            // SteroChange runs once per controller change rather than every frame; for example,
            // with the controller at 5 and the cached value at 4, it runs and 5 is cached.
            if (updateID != SteroController.updateID)
            {
                updateID = SteroController.updateID;
                SteroChange();
            }
            SetEyeState();
            SetPosition();
            UpdateOffset();
            if (SteroProto == SteroProtoType.Text)
            {
                UpdateText();
            }
        }

        void OnDisable()
        {
            // Disabling only hides the copies; they are destroyed in OnDestroy.
            if (Left0 != null)
            {
                Left0.SetActive(false);
            }
            if (Right0 != null)
            {
                Right0.SetActive(false);
            }
        }

        void OnDestroy()
        {
            SteroController.Container2D.Remove(this);
            Destroy(Left0);
            Destroy(Right0);
        }

        /// <summary>
        /// Each existing copy must carry a Text component, because the lookup result is used
        /// without a check.
        /// </summary>
        private void UpdateText()
        {
            Text thisText = GetComponent<Text>();
            if (Left0 != null)
            {
                Text LText = Left0.GetComponent<Text>();
                LText.text = thisText.text;
                LText.font = thisText.font;
                LText.alignment = thisText.alignment;
                LText.fontSize = thisText.fontSize;
                LText.fontStyle = thisText.fontStyle;
            }
            if (Right0 != null)
            {
                Text RText = Right0.GetComponent<Text>();
                RText.text = thisText.text;
                RText.font = thisText.font;
                RText.alignment = thisText.alignment;
                RText.fontSize = thisText.fontSize;
                RText.fontStyle = thisText.fontStyle;
            }
        }
    }
}
