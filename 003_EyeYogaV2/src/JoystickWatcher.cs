/*
 * Polls Unity's Input every frame and turns joystick 1 into shared static flags and callbacks.
 * Awake records `_instance` and the first joystick name, and installs empty handlers. Update reads
 * ten named axes and, if `showText` is set, shows their values. It clears the direction flags, and
 * WatchPC copies the axes into `XValue`, `YValue`, `HValue` and `VValue` before calling Watch.
 * Watch turns held directions into repeated steps timed by `SticksDelta`, fires the trigger and
 * button handlers, and sets `IsUseJoySticks` whenever a button is pressed. A mouse click clears
 * `IsUseJoySticks`, and RemovAllAction removes the registered handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class JoystickWatcher : MonoBehaviour
{
    /// <summary>
    /// These are one-shot queues. When a queue is not empty, a press of its button runs every
    /// queued action in order and empties the queue instead of calling OnADown or OnBDown.
    /// </summary>
    public static Queue<UnityAction> OnBDownQueue = new Queue<UnityAction>();
    public static Queue<UnityAction> OnADownQueue = new Queue<UnityAction>();

    /// <summary>
    /// These hold the raw axis values from the last Update. Each name read in Update must be set up
    /// as an axis in Unity's Input Manager.
    /// </summary>
    public float x  = 0;
    public float y  = 0;
    public float th3  = 0;
    public float th4  = 0;
    public float th5  = 0;
    public float th6  = 0;
    public float th7  = 0;
    public float th8  = 0;
    public float th9  = 0;
    public float th10  = 0;
    
    public static float XValue = 0;
    public static float YValue = 0;
    /// <summary>
    /// These hold the cross-pad values. WatchPC fills them from th6 and th7, and WatchAndroid fills
    /// them from th5 and the negated th6.
    /// </summary>
    public static float HValue = 0;
    public static float VValue = 0;
    /// <summary>
    /// Update sets these false before Watch runs, so each is true only in the frame when a step in
    /// that direction fires.
    /// </summary>
    public static bool isUp = false;
    public static bool isDown = false;
    public static bool isLeft = false;
    public static bool isRight = false;
    /// <summary>
    /// These are true while the stick's X or Y value counts as off rest, which is any nonzero value
    /// in WatchPC.
    /// </summary>
    public static bool IsHandingX = false;
    public static bool IsHandingY = false;
    public static string Name;
    
    /// <summary>
    /// These text fields are written only when showText is true, and they must then be assigned.
    /// </summary>
    public Text TextName;
    public Text TextX;
    public Text TextY;
    public Text Text3th;
    public Text Text4th;
    public Text Text5th;
    public Text Text6th;
    public Text Text7th;
    public Text Text8th;
    public Text Text9th;
    public Text Text10th;
    public Text TextXValue;
    public Text TextVValue;
    public Text TextBtn0;
    public Text TextBtn1;
    public Text TextBtn2;
    public Text TextBtn3;
    public Text TextBtn4;
    public Text TextBtn5;
    public Text TextBtn6;
    public Text TextBtn7;
    public Text TextBtn8;
    public Text TextBtn9;

    public bool showText = false;

    public static UnityAction OnADown;
    public static UnityAction OnBDown;
    public static UnityAction OnXDown;
    public static UnityAction OnYDown;
    public static UnityAction On6Down;
    public static UnityAction On7Down;
    public static UnityAction OnL2Press;
    public static UnityAction OnR2Press;
    public static UnityAction OnAUp;
    public static UnityAction OnBUp;

    public static UnityAction OnLeft;
    public static UnityAction OnRight;
    public static UnityAction OnUp;
    public static UnityAction OnDown;

    public static bool IsUseJoySticks = false;

    public static JoystickWatcher _instance;

    /// <summary>
    /// This is the repeat interval in seconds between steps while a direction is held. Awake sets
    /// it to 0.2.
    /// </summary>
    public static float SticksDelta;
    /// <summary>
    /// These per-direction timers add up frame time toward SticksDelta. The stick and the cross-pad
    /// share them.
    /// </summary>
    public float SticksDeltaCurrent_Left;
    public float SticksDeltaCurrent_Right;
    public float SticksDeltaCurrent_Up;
    public float SticksDeltaCurrent_Down;

    public Sprite selectBox;

    void Awake()
    {
        _instance = this;
        var joystickNames = Input.GetJoystickNames();
        if (joystickNames.Length > 0)
        {
            // The loop overwrites TextName each time, so only the last joystick name stays shown,
            // while Name takes the first.
            foreach (var item in joystickNames)
            {
                Debug.Log(item);
                if (showText)
                {
                    TextName.text = item;
                }
            }
            //设置默认第一个可用设备
            Name = joystickNames[0];
        }
        else
        {
            if (showText)
            {
                TextName.text = "Joystick : none";
            }
            Name = string.Empty;
        }

        IsUseJoySticks = false;
        SticksDelta = 0.2f;
        SticksDeltaCurrent_Left = 0;
        SticksDeltaCurrent_Right = 0;
        SticksDeltaCurrent_Up = 0;
        SticksDeltaCurrent_Down = 0;

        // The handlers start as empty actions, so a press does nothing until code replaces them.
        OnADown = () => {
        };
        OnBDown = () => {
        };
        OnXDown = () => {
        };
        OnYDown = () => {
        };
        On6Down = () => {
        };
        On7Down = () => {
        };
        OnLeft = () => {
        };
        OnRight = () => {
        };
        OnUp = () => {
        };
        OnDown = () => {
        };
    }

    void Start ()
    {
    }
    
    void Update ()
    {
        if (IsUseJoySticks)
        {
            // Clicking any mouse button leaves joystick mode, which hides highlights on the next
            // select in JoystickMapAction.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
            {
                IsUseJoySticks = false;
            }
        }
        
        x = Input.GetAxis("X");
        y = Input.GetAxis("Y");
        th3 = Input.GetAxis("3th");
        th4 = Input.GetAxis("4th");
        th5 = Input.GetAxis("5th");
        th6 = Input.GetAxis("6th");
        th7 = Input.GetAxis("7th");
        th8 = Input.GetAxis("8th");
        th9 = Input.GetAxis("9th");
        th10 = Input.GetAxis("10th");

        if (showText)
        {
            TextX.text = string.Format("x   :{0}", x);
            TextY.text = string.Format("y   :{0}", y);
            Text3th.text = string.Format("3th :{0}", th3);
            Text4th.text = string.Format("4th :{0}", th4);
            Text5th.text = string.Format("5th :{0}", th5);
            Text6th.text = string.Format("6th :{0}", th6);
            Text7th.text = string.Format("7th :{0}", th7);
            Text8th.text = string.Format("8th :{0}", th8);
            Text9th.text = string.Format("9th :{0}", th9);
            Text10th.text = string.Format("10th:{0}", th10);
        }
        
        // The flags are cleared before Watch so that a step from an earlier frame does not stay
        // set.
        isUp = false;
        isDown = false;
        isLeft = false;
        isRight = false;
        WatchPC();
    }

    void WatchPC()
    {
        XValue = x;
        YValue = y;
        HValue = th6;
        VValue = th7;

        if (x != 0)
        {
            IsHandingX = true;
        }
        else
        {
            IsHandingX = false;
        }
        if (y != 0)
        {
            IsHandingY = true;
        }
        else
        {
            IsHandingY = false;
        }

        Watch();
    }

    void WatchAndroid()
    {
        XValue = x;
        YValue = y;
        HValue = th5;
        VValue = th6;
        // On this path, positive th6 counts as down, because Watch treats positive VValue as up.
        VValue = -VValue;

        // The stick counts as at rest when the absolute value lies within 0.00005 of 0.0108. In
        // that case the value is zeroed, so Watch ignores it.
        if (Mathf.Abs(0.0108f - Mathf.Abs(x)) > 0.00005f)
        {
            IsHandingX = true;
        }
        else
        {
            IsHandingX = false;
        }
        if (Mathf.Abs(0.0108f - Mathf.Abs(y)) > 0.00005f)
        {
            IsHandingY = true;
        }
        else
        {
            IsHandingY = false;
        }

        if (!IsHandingX)
        {
            XValue = 0;
        }
        if (!IsHandingY)
        {
            YValue = 0;
        }

        Watch();
    }

    void Watch()
    {
        // The stick branch only sets the flags and logs. It never calls OnLeft, OnRight, OnUp or
        // OnDown, which only the cross-pad branch below invokes.
        if (IsHandingX)
        {
            //摇杆拨到左边 左
            if (XValue < 0)
            {
                SticksDeltaCurrent_Left += Time.deltaTime;
                if (SticksDeltaCurrent_Left >= SticksDelta)
                {
                    SticksDeltaCurrent_Left = 0;
                    if (OnLeft != null)
                    {
                        Debug.Log("OnLeft");
                    }
                    isLeft = true;
                }
            }
            //摇杆拨到右边 右
            if (XValue > 0)
            {
                SticksDeltaCurrent_Right += Time.deltaTime;
                if (SticksDeltaCurrent_Right >= SticksDelta)
                {
                    SticksDeltaCurrent_Right = 0;
                    if (OnRight != null)
                    {
                        Debug.Log("OnRight");
                    }
                    isRight = true;
                }
            }
        }

        if (IsHandingY)
        {
            //摇杆拨到上边 上
            if (YValue < 0)
            {
                SticksDeltaCurrent_Up += Time.deltaTime;
                if (SticksDeltaCurrent_Up >= SticksDelta)
                {
                    SticksDeltaCurrent_Up = 0;
                    if (OnUp != null)
                    {
                        Debug.Log("OnUp");
                    }
                    isUp = true;
                }
            }
            //摇杆拨到下边 下
            if (YValue > 0)
            {
                SticksDeltaCurrent_Down += Time.deltaTime;
                if (SticksDeltaCurrent_Down >= SticksDelta)
                {
                    SticksDeltaCurrent_Down = 0;
                    if (OnDown != null)
                    {
                        Debug.Log("OnDown");
                    }
                    isDown = true;
                }
            }
        }

        //十字 左右
        if (HValue != 0 && Mathf.Abs(HValue) >= Mathf.Abs(VValue))
        {
            //摇杆拨到左边 左
            if (HValue < 0)
            {
                // While a direction is held, a step fires each time the timer reaches SticksDelta.
                // At 60 frames per second, that is about every 12 frames.
                SticksDeltaCurrent_Left += Time.deltaTime;
                if (SticksDeltaCurrent_Left >= SticksDelta)
                {
                    SticksDeltaCurrent_Left = 0;
                    if (OnLeft != null)
                    {
                        OnLeft();
                        Debug.Log("OnLeft");
                    }
                    isLeft = true;
                }
            }
            //摇杆拨到右边 右
            if (HValue > 0)
            {
                SticksDeltaCurrent_Right += Time.deltaTime;
                if (SticksDeltaCurrent_Right >= SticksDelta)
                {
                    SticksDeltaCurrent_Right = 0;
                    if (OnRight != null)
                    {
                        OnRight();
                        Debug.Log("OnRight");
                    }
                    isRight = true;
                }
            }
        }
        //十字 上下
        if (VValue != 0 && Mathf.Abs(VValue) >= Mathf.Abs(HValue))
        {
            //摇杆拨到上边 上
            if (VValue > 0)
            {
                SticksDeltaCurrent_Up += Time.deltaTime;
                if (SticksDeltaCurrent_Up >= SticksDelta)
                {
                    SticksDeltaCurrent_Up = 0;
                    if (OnUp != null)
                    {
                        OnUp();
                        Debug.Log("OnUp");
                    }
                    isUp = true;
                }
            }
            //摇杆拨到下边 下
            if (VValue < 0)
            {
                SticksDeltaCurrent_Down += Time.deltaTime;
                if (SticksDeltaCurrent_Down >= SticksDelta)
                {
                    SticksDeltaCurrent_Down = 0;
                    if (OnDown != null)
                    {
                        OnDown();
                        Debug.Log("OnDown");
                    }
                    isDown = true;
                }
            }
        }

        // Once both the stick and the cross-pad are idle on an axis, its timers are set to 0.19.
        // This way the next push fires almost at once: one 60-frames-per-second frame brings the
        // timer to about 0.207, which is at least 0.2. Holding the direction then repeats at the
        // normal interval.
        if (!IsHandingX && HValue == 0)
        {
            SticksDeltaCurrent_Left = SticksDelta - 0.01f;
            SticksDeltaCurrent_Right = SticksDelta - 0.01f;
        }
        if (!IsHandingY && VValue == 0)
        {
            SticksDeltaCurrent_Up = SticksDelta - 0.01f;
            SticksDeltaCurrent_Down = SticksDelta - 0.01f;
        }


        // The triggers have no repeat timer. Any nonzero value calls the handler and logs in every
        // frame the trigger is held.
        if (th9 != 0)
        {
            if (OnL2Press != null)
            {
                OnL2Press();
            }
            Debug.Log("OnL2Press");
        }

        if (th10 != 0)
        {
            if (OnR2Press != null)
            {
                OnR2Press();
            }
            Debug.Log("OnR2Press");
        }



        // GetKeyDown is true only in the frame the button goes down, so a held button fires once.
        if (Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            Debug.Log("button 0");
            if (showText)
            {
                TextBtn0.text = "0 true";
            }

            //完成所有注册
            if (OnADownQueue.Count > 0)
            {
                // The loop checks Count again after each action. An action queued while the queue
                // is draining therefore also runs on this same press, and OnADown is skipped for
                // that press.
                while (OnADownQueue.Count > 0)
                {
                    OnADownQueue.Dequeue()();
                }
            }
            else
            {
                if (OnADown != null)
                {
                    OnADown();
                    Debug.Log("OnADown");
                }
            }
            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn0.text = "0 false";
            }
        }
        // The release calls OnAUp, which JoystickMapAction sets while a focused item has its own
        // OnAUp and clears when focus is lost.
        if (Input.GetKeyUp(KeyCode.Joystick1Button0))
        {
            Debug.Log("OnAUp");
            if (OnAUp != null)
            {
                OnAUp();
            }
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            Debug.Log("button 1");
            if (showText)
            {
                TextBtn1.text = "1 true";
            }
            //完成所有注册
            if (OnBDownQueue.Count > 0)
            {
                while (OnBDownQueue.Count > 0)
                {
                    OnBDownQueue.Dequeue()();
                }
            }
            else
            {
                if (OnBDown != null)
                {
                    OnBDown();
                    Debug.Log("OnBDown");
                }
            }
            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn1.text = "1 false";
            }
        }
        if (Input.GetKeyUp(KeyCode.Joystick1Button1))
        {
            Debug.Log("OnBUp");
            if (OnBUp != null)
            {
                OnBUp();
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button2))
        {
            Debug.Log("button 2");
            if (showText)
            {
                TextBtn2.text = "2 true";
            }
            if (OnXDown != null)
            {
                OnXDown();
                Debug.Log("OnXDown");
            }
            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn2.text = "2 false";
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button3))
        {
            Debug.Log("button 3");
            if (showText)
            {
                TextBtn3.text = "3 true";
            }
            if (OnYDown != null)
            {
                OnYDown();
                Debug.Log("OnYDown");
            }
            // Button 3 calls On7Down as well as OnYDown, so the On7Down handler also runs from
            // button 7.
            if (On7Down != null)
            {
                On7Down();
            }
            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn3.text = "3 false";
            }
        }

        // Buttons 4, 5 and 8 have no handler; pressing them only turns on joystick mode.
        if (Input.GetKeyDown(KeyCode.Joystick1Button4))
        {
            Debug.Log("button 4");
            if (showText)
            {
                TextBtn4.text = "4 true";
            }
            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn4.text = "4 false";
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button5))
        {
            Debug.Log("button 5");
            if (showText)
            {
                TextBtn5.text = "5 true";
            }
            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn5.text = "5 false";
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button6))
        {
            Debug.Log("button 6");
            if (showText)
            {
                TextBtn6.text = "6 true";
            }

            if (On6Down != null)
            {
                On6Down();
            }

            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn6.text = "6 false";
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button7))
        {
            Debug.Log("button 7");
            if (showText)
            {
                TextBtn7.text = "7 true";
            }

            if (On7Down != null)
            {
                On7Down();
            }

            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn7.text = "7 false";
            }
        }
        if (Input.GetKeyDown(KeyCode.Joystick1Button8))
        {
            Debug.Log("button 8");
            if (showText)
            {
                TextBtn8.text = "8 true";
            }
            IsUseJoySticks = true;
        }
        else
        {
            if (showText)
            {
                TextBtn8.text = "8 false";
            }
        }
    }

    /// <summary>
    /// 清除所有按键的注册事件
    /// </summary>
    public static void RemovAllAction()
    {
        // Watch null-checks every handler, so after this call presses do nothing until handlers
        // are assigned again. OnL2Press and OnR2Press are left as they are.
        OnADown = null;
        OnBDown = null;
        OnXDown = null;
        OnYDown = null;
        On6Down = null;
        On7Down = null;
        OnLeft = null;
        OnRight = null;
        OnUp = null;
        OnDown = null;

        OnAUp = null;
        OnBUp = null;

        OnBDownQueue.Clear();
        OnADownQueue.Clear();
    }
}
