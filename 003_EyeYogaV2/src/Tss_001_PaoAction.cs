/*
 * Aims and fires the cannon. Each frame the barrel turns toward the mouse, or follows stick input
 * when a joystick is in use. A left click or joystick button 0 then fires, but only while the
 * tss_001_gameover flag is 1: Start sets it and the controller's GameOver clears it. Each bullet
 * is tinted SteroColor.ColorLeft and costs one shot.
 */
using JALLERO.Stero;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tss_001_PaoAction : MonoBehaviour {

    public float fireRate = 0.5f;

 
    public Text textA;

    public GameObject shootPoint;

    public GameObject bulletPrefab;

    public Tss_001_MainControl controller;

    public AlphaManager alpha;

    private float nextFire;

    private SpriteRenderer render;

    private float deg;


    private void Start()
    {
        PlayerPrefs.SetInt("tss_001_gameover", 1);
        // Joystick aiming starts at -45 degrees about z and accumulates from there.
        deg = -45;
    }

    // Update is called once per frame
    void Update () {


        if (JoystickWatcher.IsUseJoySticks)
        {
            // Stick aiming pauses while the UI joystick mode is active, and the same check blocks
            // button 0 in Hit.
            if (!BVController.UI.IsActiveJoyStick)
            {
                FollowByJoyStick();
            }


        }
        else
        {
            FollowByMouse();
        }

       
        Hit();
    }

    private void Hit(){
        if (Input.GetMouseButtonDown(0) || (Input.GetKeyDown(KeyCode.Joystick1Button0) && !BVController.UI.IsActiveJoyStick))
        {
				
			if (Convert.ToBoolean (PlayerPrefs.GetInt ("tss_001_gameover"))) {
					print ("发射炮弹");
					GameObject bullet = Instantiate (bulletPrefab, shootPoint.transform.position, shootPoint.transform.rotation);
					render = bullet.GetComponent<SpriteRenderer> ();
					render.color = SteroColor.ColorLeft;
					Tss_001_BulletAction action = bullet.GetComponent<Tss_001_BulletAction> ();
					// The controller is looked up by name on every shot, so the scene needs an
					// object named MainController.
					GameObject.Find ("MainController").GetComponent<Tss_001_MainControl> ().ReducePaodan ();
				}
        }
    }

    /// <summary>
    /// 炮筒跟随鼠标
    /// </summary>
    private void FollowByMouse()
    {
        // 获取鼠标的屏幕坐标
        Vector3 mousePos = Input.mousePosition;
        // 将世界坐标转换为屏幕坐标
        Vector3 screenPos = BVController.CurrentCamera.WorldToScreenPoint(transform.position);
        Vector3 dir = mousePos - screenPos;
        dir.z = 0;
        dir = dir.normalized;

        // Only upward directions are applied, so the barrel keeps its last aim when the mouse goes
        // below it.
        if (dir.y >= 0)
        {
            transform.up = dir;
        }
    }


    private void FollowByJoyStick()
    {
        float x = Input.GetAxis("X");
        float h6 = Input.GetAxis("6th");

        if (JoystickWatcher.IsHandingX)
        {
            // Each input turns the barrel 40 degrees per second, and negative values increase z,
            // which is counter-clockwise.
            deg += Time.deltaTime * (JoystickWatcher.XValue < 0 ? 1 : -1) * 40f;
        }

        if (JoystickWatcher.HValue != 0)
        {
            deg += Time.deltaTime * (JoystickWatcher.HValue < 0 ? 1 : -1) * 40f;
        }

        Vector3 location = this.transform.localEulerAngles;
        this.transform.localEulerAngles = new Vector3(location.x, location.y, deg);

    }
}
