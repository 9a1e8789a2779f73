/*
 * Shows one face of a card: Start hides every child, collects them in transList, and turns back on
 * only the child whose position in that order equals id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_002
{
    public class Card : MonoBehaviour
    {

        public List<Transform> transList;
        public int id;



        // Start is called before the first frame update
        void Start()
        {
            GetChild();
            transList[id].gameObject.SetActive(true);
        }
        private void GetChild()
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(false);
                transList.Add(t);
            }
        }
    }
}
