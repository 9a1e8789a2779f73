/*
 * Turns slider changes into SteroController settings and scene changes, and rewrites the labels
 * every frame from the current values. Each On...Change method reads one slider: degree and
 * pupillary go to SteroController, rotation goes to objRotate, view distance also moves viewZ, and
 * the animal slider picks which model is shown and makes it the new objRotate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALLERO.Stero
{
    public class Stero3DMonitor : MonoBehaviour
    {
        public Slider SliderDegree;
        public Slider SliderPupillary;

        public Slider SliderObjRotate;
        public Slider SliderViewZ;
        public Slider SliderAnimal;

        public Text TextDegree;
        public Text TextPupillary;
        public Text TextObjRotate;
        public Text TextViewZ;
        public Text TextAnimal;

        public Stero3D objRotate;
        public GameObject viewZ;
        public GameObject[] AnimalArray;

        void Start()
        {

        }
        private void Update()
        {
            OutPutText();

        }
        private void OutPutText()
        {

            // The slider value divided by 1.74538 is used as an angle in degrees, and the result
            // is twice the tangent of half that angle times focus_z_mm: 17.4538 gives 10 degrees,
            // 2·tan 5° ≈ 0.175, so a focus_z_mm of 500 gives about 87.5.
            float zMM = 2f * Mathf.Tan(0.5f * Mathf.Deg2Rad * (SliderDegree.value / 1.74538f)) * SteroController.focus_z_mm;
            TextDegree.text = $"{SteroController.degree_fusion:f2}度 | {SteroController.degree_delta:f2}" + "△" + $" | {zMM:f2}毫米";

            TextPupillary.text = $"瞳距(相机距离): {SliderPupillary.value}毫米";
            TextObjRotate.text = $"动物视角: {Mathf.CeilToInt(SliderObjRotate.value)}度";
            TextViewZ.text = $"视野距离: {SliderViewZ.value}毫米";
        }


        public void OnDegreeChange()
        {
            SteroController.SetDegree(SliderDegree.value);
        }
        public void OnPupillaryChange()
        {
            SteroController.SetPupillary(SliderPupillary.value);
        }

        public void OnObjRotateChange()
        {
            if (objRotate == null)
            {
                return;
            }
            objRotate.SetRotate(SliderObjRotate.value);
        }

        public void OnViewZChange()
        {
            if (viewZ == null)
            {
                return;
            }
            SteroController.SetViewZ(SliderViewZ.value);
            // Read after SetViewZ, so viewZ lands at whatever depth that call leaves in
            // focus_z_world.
            viewZ.transform.position = new Vector3(0, 0, SteroController.focus_z_world);

        }

        public void OnAnimalChange()
        {
            if (AnimalArray == null || AnimalArray.Length == 0)
            {
                return;
            }

            // Walks indexes 0 to 3 whatever AnimalArray's length is, so the array needs at least
            // four entries; the float slider value matches an index only at whole numbers.
            for (int i = 0; i < 4; i++)
            {
                if (i == SliderAnimal.value)
                {
                    AnimalArray[i].SetActive(true);
                    // Later rotation slider changes then turn this newly shown model.
                    objRotate = AnimalArray[i].GetComponent<Stero3D>();
                }
                else
                {
                    AnimalArray[i].SetActive(false);
                }
            }

            string animalName = "牛";
            switch (SliderAnimal.value)
            {
                case 0f: animalName = "牛"; break;
                case 1f: animalName = "马"; break;
                case 2f: animalName = "雄鹿"; break;
                case 3f: animalName = "狐狸"; break;
            }
            TextAnimal.text = "动物模型 : " + animalName;
        }
    }
}
