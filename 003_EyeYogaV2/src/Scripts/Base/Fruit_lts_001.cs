/*
 * A grid piece that each frame sets its first child's Stero2D offset according to its stereo
 * layer. It also toggles a selection marker on its second child and records the selected piece on
 * the GameManager singleton.
 */
using UnityEngine;
using JALLERO.Stero;
using lts_001;

namespace Scripts.Base
{
  public class Fruit_lts_001 : MonoBehaviour
  {
    // 行
    public int X;
    // 列
    public int Y;

    // 水果类别
    public int Value;

    Stero2D _stero2D;

    void Awake()
    {
     
    }

    void Start()
    {
      // Cached once, so Update needs the first child to carry a Stero2D.
      _stero2D = this.transform.GetChild(0).GetComponent<Stero2D>();

    }
    // Update is called once per frame
    void Update()
    {
       var pianyi = NewController_lts_001.Instance;
       if (_stero2D.steroLayer == SteroLayer.FRONT)
       {
          _stero2D.offset = BVController.changeDisPix;
       }
       else
       {
          _stero2D.offset = StereopsisCheck.OFFSET_BG;
       }
    }

    public void OnSelected(bool isSelected)
    {
      Debug.Log("OnMouseDown!!");
        
      // The previous piece's marker gets the same state as this one before this one is set.
      if (lts_001.GameManager._INSTANCE.prevSelected != null)
        lts_001.GameManager._INSTANCE.prevSelected.transform.GetChild(1).gameObject.SetActive(isSelected);

      this.transform.GetChild(1).gameObject.SetActive(isSelected);

      if (isSelected)
      {
        // Remembers this piece so the next call can update its marker.
        lts_001.GameManager._INSTANCE.prevSelected = this.gameObject;
      }
      else {
        lts_001.GameManager._INSTANCE.prevSelected = null;
      }
      
    }
  }
}
