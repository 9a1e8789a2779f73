/*
 * Moves a character between seven fixed lanes along one row, driven by two UI buttons, the arrow
 * keys and a horizontal mouse drag. Every input path shares _index into movePostions, snaps
 * localPosition to that entry and plays the move sound. Init must run before play, because it puts
 * the character in the middle lane and enables key input. SetMoveStatus turns key input off again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterControl : MonoBehaviour
{
    [SerializeField] private Button leftBtn;
    [SerializeField] private Button rightBtn;
    [SerializeField] private AudioSource moveAudioSource;
    private int _index;

    private bool _canMove;

    private float _mousePosX;
    
    
    
    /// <summary>
    /// Lane x values fall from 3.3 to -3.98, so raising _index moves toward negative x. Every input
    /// path keeps the index within 0..6.
    /// </summary>
    private Vector3[] movePostions = new Vector3[]
    {
        new Vector3(3.3f, -4.35f, 0),
        new Vector3(2.11f, -4.35f, 0),
        new Vector3(0.92f, -4.35f, 0),
        new Vector3(-0.28f, -4.35f, 0),
        new Vector3(-1.51f, -4.35f, 0),
        new Vector3(-2.75f, -4.35f, 0),
        new Vector3(-3.98f, -4.35f, 0),
    };

    private void Awake()
    {
        leftBtn.onClick.AddListener(() =>
        {
            // At the last lane the index stays put, yet the position is still reassigned and the
            // sound still plays.
            if (_index < movePostions.Length - 1)
            {
                _index++;
            }

            transform.localPosition = movePostions[_index];
            moveAudioSource.Play();
        });
        rightBtn.onClick.AddListener(() =>
        {
            if (_index > 0)
            {
                _index--;
            }

            transform.localPosition = movePostions[_index];
            moveAudioSource.Play();
        });
    }

    public void Init()
    {
        _index = 3;
        _canMove = true;
        transform.localPosition = movePostions[_index];
    }

    public void SetMoveStatus(bool status)
    {
        _canMove = status;
    }

    // Update is called once per frame
    void Update()
    {
        // _canMove gates only the arrow keys; the button listeners and the mouse drag below ignore
        // it.
        if (_canMove)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                if (_index > 0)
                {
                    _index--;
                }

                transform.localPosition = movePostions[_index];
                moveAudioSource.Play();
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if (_index < movePostions.Length - 1)
                {
                    _index++;
                }

                transform.localPosition = movePostions[_index];
                moveAudioSource.Play();
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            _mousePosX = Input.mousePosition.x;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A drag is judged from press to release: ending left of the start x steps the index
            // up, ending right steps it down, and a release at the same x does nothing.
            if (Input.mousePosition.x < _mousePosX)
            {
                if (_index < movePostions.Length - 1)
                {
                    _index++;
                }

                transform.localPosition = movePostions[_index];
                moveAudioSource.Play();
            }
            else if (Input.mousePosition.x > _mousePosX)
            {
                if (_index > 0)
                {
                    _index--;
                }

                transform.localPosition = movePostions[_index];
                moveAudioSource.Play();
            }
        }
    }
}
