/*
 * Drives one spawned bubble. On Start it picks its size, rising speed and colour from the
 * manager's level, then it rises every frame until clicked or until it passes y 540, which ends
 * the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class DPPaoPaoPao : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClickPaoPao);
        if (DPPaoGameManager.Ins.level > 3)
            transform.localScale = Vector3.one * Random.Range(1f, 3f);
        else
            transform.localScale = Vector3.one * Random.Range(2f, 3f);
        //设置随机上移速度
        speed = Random.Range(0.5f, 1f) + DPPaoGameManager.Ins.level * 0.1f;
        //设置随机分数
        int colorLen = 1 + DPPaoGameManager.Ins.level;
        // Colours unlock with level: level 1 picks from the first two and scores 2 per bubble, and
        // from level 6 all seven are in play. The score is the unlocked count, not the picked
        // colour.
        if (colorLen > colors.Length)
        {
            colorLen = colors.Length;
        }
        GetComponent<Image>().color = colors[Random.Range(0, colorLen)];
        score = colorLen;
    }
    public int score = 1;
    private void OnClickPaoPao()
    {
        DPPaoGameManager.Ins.AddScore(transform.position, score,transform.localScale);
        DPPaoGameManager.Ins.DesPaoPao(gameObject);
    }

    private float speed = 2;

    //气泡颜色，通过不同级别，解锁不同颜色气泡，得到不同分数
    private Color[] colors = new Color[] {
        Color.white, Color.yellow, Color.green , Color.blue , Color.cyan , Color.red , Color.magenta
    };


    private void Update()
    {
        if(DPPaoGameManager.Ins.gameOver)
        {
            return;
        }
        transform.Translate(Vector3.up * speed * 0.4f * Time.deltaTime);
        if (GetComponent<RectTransform>().anchoredPosition3D.y > 540)
        {
            DPPaoGameManager.Ins.GameOver();
        }
    }
}
