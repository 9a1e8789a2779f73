/*
 * Drives the player tank from the arrow keys, Space, on-screen buttons and the drag joystick,
 * which calls the same button methods. Each press turns the tank to a fixed z angle (0 right, 90
 * up, 180 left, 270 down), sets the Animator flag tankIdle to true and records a move status. Each
 * release clears the flag and returns the status to Idle only if it still matches that key.
 * OnUpdate handles input before handing off to TankBase. A hit from an object named exactly
 * aiBullet destroys the tank after TankBase has handled the collision.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TankController : TankBase
{
    /// <summary>
    /// Casts the screen position through every raycaster of the current EventSystem and returns the
    /// first entry of the sorted results, which is the topmost hit, or null when nothing is under
    /// that point.
    /// </summary>
    public GameObject GetFirstPickGameObject(Vector2 position)
    {
        EventSystem eventSystem = EventSystem.current;

        var pointerEventData = new PointerEventData(eventSystem);// 初始化的时候需要将EventSystem 传进去
        pointerEventData.position = position;

        // 射线碰撞结果的集合
        var results = new System.Collections.Generic.List<RaycastResult>();

        eventSystem.RaycastAll(pointerEventData, results);

        if (results.Count > 0)
        {
            return results[0].gameObject;
        }
        return null;
    }
    protected override void OnUpdate()
    {

        // The four key blocks are separate ifs, so if several keys go down in one frame each block
        // runs, and the later block decides the facing and status, with Down last.
        if (Input.GetKeyDown(KeyCode.LeftArrow))//←
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 180);
            GetComponent<Animator>().SetBool("tankIdle", true);
            tankStatus = TankStatus.LeftMove;

            // Keeps the recorded wall direction only when it equals the new facing; any other
            // value goes back to None.
            if (_tankCheckWallDirection != TankCheckWallDirection.Left)
            {
                _tankCheckWallDirection = TankCheckWallDirection.None;
            }
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            GetComponent<Animator>().SetBool("tankIdle", false);
            // A release stops the tank only if it is still moving that way. Hold Left, press Up,
            // then release Left, and the status stays UpMove.
            if (tankStatus == TankStatus.LeftMove)
            {
                tankStatus = TankStatus.Idle;
            }
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))//→
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 0);
            GetComponent<Animator>().SetBool("tankIdle", true);
            tankStatus = TankStatus.RightMove;

            if (_tankCheckWallDirection != TankCheckWallDirection.Right)
            {
                _tankCheckWallDirection = TankCheckWallDirection.None;
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            GetComponent<Animator>().SetBool("tankIdle", false);
            if (tankStatus == TankStatus.RightMove)
            {
                tankStatus = TankStatus.Idle;
            }
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))//↑
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 90);
            GetComponent<Animator>().SetBool("tankIdle", true);
            tankStatus = TankStatus.UpMove;

            if (_tankCheckWallDirection != TankCheckWallDirection.Up)
            {
                _tankCheckWallDirection = TankCheckWallDirection.None;
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            GetComponent<Animator>().SetBool("tankIdle", false);
            if (tankStatus == TankStatus.UpMove)
            {
                tankStatus = TankStatus.Idle;
            }
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))//↓
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 270);
            GetComponent<Animator>().SetBool("tankIdle", true);
            tankStatus = TankStatus.DownMove;

            if (_tankCheckWallDirection != TankCheckWallDirection.Down)
            {
                _tankCheckWallDirection = TankCheckWallDirection.None;
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            GetComponent<Animator>().SetBool("tankIdle", false);
            if (tankStatus == TankStatus.DownMove)
            {
                tankStatus = TankStatus.Idle;
            }
        }

        // Space fires through LaunchBullet, the same call the FireBtn listener in TankLevelManager
        // makes on the player tank.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            LaunchBullet();
        }


     

        // The base update runs last, so it sees the status and facing set by this frame's input.
        base.OnUpdate();
    }

    #region UI按钮回调
    /// <summary>
    /// These callbacks mirror the keyboard blocks above. TankMoveController calls the Down methods
    /// on every drag event, and repeating one only rewrites the same angle, flag and status.
    /// </summary>
    public void LeftDown()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 180);
        GetComponent<Animator>().SetBool("tankIdle", true);
        tankStatus = TankStatus.LeftMove;

        if (_tankCheckWallDirection != TankCheckWallDirection.Left)
        {
            _tankCheckWallDirection = TankCheckWallDirection.None;
        }
    }

    /// <summary>
    /// The Up callbacks change the status only when it still matches their direction, so a release
    /// for another direction leaves the current movement as it is.
    /// </summary>
    public void LeftUp()
    {
        GetComponent<Animator>().SetBool("tankIdle", false);
        if (tankStatus == TankStatus.LeftMove)
        {
            tankStatus = TankStatus.Idle;
        }
    }

    public void RightDown()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 0);
        GetComponent<Animator>().SetBool("tankIdle", true);
        tankStatus = TankStatus.RightMove;

        if (_tankCheckWallDirection != TankCheckWallDirection.Right)
        {
            _tankCheckWallDirection = TankCheckWallDirection.None;
        }
    }

    public void RightUp()
    {
        GetComponent<Animator>().SetBool("tankIdle", false);
        if (tankStatus == TankStatus.RightMove)
        {
            tankStatus = TankStatus.Idle;
        }
    }

    public void UpDown()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 90);
        GetComponent<Animator>().SetBool("tankIdle", true);
        tankStatus = TankStatus.UpMove;

        if (_tankCheckWallDirection != TankCheckWallDirection.Up)
        {
            _tankCheckWallDirection = TankCheckWallDirection.None;
        }
    }

    public void UpUp()
    {
        GetComponent<Animator>().SetBool("tankIdle", false);
        if (tankStatus == TankStatus.UpMove)
        {
            tankStatus = TankStatus.Idle;
        }
    }

    public void DownDown()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, 270);
        GetComponent<Animator>().SetBool("tankIdle", true);
        tankStatus = TankStatus.DownMove;

        if (_tankCheckWallDirection != TankCheckWallDirection.Down)
        {
            _tankCheckWallDirection = TankCheckWallDirection.None;
        }
    }

    public void DownUp()
    {
        GetComponent<Animator>().SetBool("tankIdle", false);
        if (tankStatus == TankStatus.DownMove)
        {
            tankStatus = TankStatus.Idle;
        }
    }

    #endregion

    /// <summary>
    /// The name must equal aiBullet exactly, unlike the substring test in TankBullet; the base
    /// handler runs first.
    /// </summary>
    protected override void OnCollisionEnter(Collision other)
    {
        base.OnCollisionEnter(other);
        if (other.collider.name == "aiBullet")
        {
            DestroyTank();
      
        }

    }
}
