/*
 * Builds a web of focusable UI items that a joystick cursor moves between. Each item links to up
 * to four neighbours, and the static currNode marks the one with focus. Init creates an item, can
 * add a hidden highlight child called "SelectBox" to its object, and supplies default handlers
 * that show or hide that highlight. The static move methods shift focus along a link, run the old
 * item's lost handler, then the new item's select handler, and hand the new item's A handler to
 * JoystickWatcher.OnADown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class JoystickMapAction
{
    /// <summary>
    /// Every move method reads this, so it must point at an item before the first move or that move
    /// throws.
    /// </summary>
    public static JoystickMapAction currNode;
    public static JoystickMapAction prevNode;
    public JoystickMapAction left;
    public JoystickMapAction right;
    public JoystickMapAction up;
    public JoystickMapAction down;

    public UnityAction OnSelect;
    public UnityAction OnLost;
    public UnityAction OnADown;
    /// <summary>
    /// Init never sets this. When it is set, the default select handler copies it into
    /// JoystickWatcher.OnAUp, so releasing button 0 runs it while this item has focus.
    /// </summary>
    public UnityAction OnAUp;
    public GameObject obj;

    public static JoystickMapAction Init(UnityAction OnSelect, UnityAction OnLost, UnityAction OnADown, GameObject obj)
    {
        JoystickMapAction joystickMapAction = new JoystickMapAction();
        if (obj != null)
        {
            joystickMapAction.obj = obj;
            // Checking first stops a second Init on the same object from adding a second
            // highlight.
            if (obj.transform.Find("SelectBox") == null)
            {
                GameObject selectBoxObject = new GameObject()
                {
                    name = "SelectBox",
                    transform = { parent = obj.transform }
                };
                selectBoxObject.transform.SetAsLastSibling();
                Vector2 objSizeDelta = obj.GetComponent<RectTransform>().sizeDelta;
                selectBoxObject.AddComponent<RectTransform>();
                // The highlight is 1.3 times the object's size and centred on it, so a 100 by 40
                // object gets a 130 by 52 box.
                selectBoxObject.GetComponent<RectTransform>().sizeDelta = new Vector2(objSizeDelta.x * 1.3f, objSizeDelta.y * 1.3f);
                selectBoxObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                selectBoxObject.AddComponent<Image>();
                // JoystickWatcher._instance must already exist, because the sprite is read from
                // it.
                selectBoxObject.GetComponent<Image>().sprite = JoystickWatcher._instance.selectBox;
                selectBoxObject.transform.localScale = new Vector3(1, 1, 1);
                selectBoxObject.SetActive(false);
            }
        }
        //设置select 
        if (OnSelect == null)
        {
            joystickMapAction.OnSelect = joystickMapAction.OnJoySticksSelect;
        }
        else
        {
            joystickMapAction.OnSelect = OnSelect;
        }
        //设置lost 
        if (OnLost == null)
        {
            joystickMapAction.OnLost = joystickMapAction.OnJoySticksLost;
        }
        else
        {
            joystickMapAction.OnLost = OnLost;
        }
        //设置onadownJoySticks //默认A 键
        if (OnADown == null)
        {
            joystickMapAction.OnADown = joystickMapAction.OnJoySticksADown;
        }
        else
        {
            joystickMapAction.OnADown = OnADown;
        }
        return joystickMapAction;
    }

    /// <summary>
    /// onEnter is the A-key action and onDown runs when the focus moves onto the item.
    /// </summary>
    public static JoystickMapAction Init(UnityAction onEnter = null, GameObject obj = null, UnityAction onDown = null)
    {
        // The arguments are reordered: onDown becomes the select handler and onEnter the A
        // handler, while the lost handler keeps its default. Passing onDown therefore replaces the
        // select default, so the highlight is not shown, but losing focus still hides it.
        return Init(onDown, null, onEnter, obj);
    }

    private void OnJoySticksSelect()
    {
        // The highlight appears only in joystick mode, which JoystickWatcher turns on when a
        // button is pressed and off when the mouse is clicked.
        if (!JoystickWatcher.IsUseJoySticks)
        {
            return;
        }
        Transform selectBox = obj.transform.Find("SelectBox");
        if (selectBox != null)
        {
            selectBox.gameObject.SetActive(true);
        }

        if (OnAUp != null)
        {
            JoystickWatcher.OnAUp = OnAUp;
        }
    }

    private void OnJoySticksLost()
    {
        if (obj == null)
        {
            return;
        }
        Transform selectBox = obj.transform.Find("SelectBox");
        if (selectBox != null)
        {
            selectBox.gameObject.SetActive(false);
        }
        JoystickWatcher.OnAUp = null;
    }

    private void OnJoySticksADown()
    {
    }

    public static void OnJoyStickLeft()
    {
        if (currNode.left != null)
        {
            prevNode = currNode;
            currNode = currNode.left;
            // Lost runs before select. When focus moves from A to B, A hides its box and clears
            // JoystickWatcher.OnAUp, then B shows its box and may set its own OnAUp. The reverse
            // order would wipe B's OnAUp.
            prevNode.OnLost();
            currNode.OnSelect();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    public static void OnJoyStickRight()
    {
        if (currNode.right != null)
        {
            prevNode = currNode;
            currNode = currNode.right;
            prevNode.OnLost();
            currNode.OnSelect();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    public static void OnJoyStickUp()
    {
        if (currNode.up != null)
        {
            prevNode = currNode;
            currNode = currNode.up;
            prevNode.OnLost();
            currNode.OnSelect();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

    public static void OnJoyStickDown()
    {
        if (currNode.down != null)
        {
            prevNode = currNode;
            currNode = currNode.down;
            prevNode.OnLost();
            currNode.OnSelect();
            JoystickWatcher.OnADown = currNode.OnADown;
        }
    }

}
