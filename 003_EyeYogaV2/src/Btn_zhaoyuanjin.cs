/*
 * Connects a picture button to the matching game. Clicks are refused until the shader controller
 * has started; otherwise the button's index is compared with the centre animal's index to score a
 * right or wrong answer.
 */
using UnityEngine;
using UnityEngine.UI;
public class Btn_zhaoyuanjin : MonoBehaviour {

	public int index;

	GameController_zhaoxiangtong game;
	ShaderControoler_zhaoxiangotong shader;

	void Start()
	{
		game = GameController_zhaoxiangtong.instance;
		shader = ShaderControoler_zhaoxiangotong.instance;

		if (this.gameObject.GetComponent<Button>() != null)
		{
			this.GetComponent<Button>().onClick.AddListener(() =>
			{
				// isStart only turns true at the end of the shader controller's Start or a mode
				// button, so this refuses clicks before then.
				if (!shader.isStart)
				{
					shader.Text_Tip01.text =  TipsController.Text("请先点击 散开/集合按钮");
					game.inValidClick.InValid();
					return;
				}

				shader.Text_Tip01.text = TipsController.Text("请点击与中间图案相同的图案!");

				Debug.Log("click  image");
				if (!game.isClick)
				{
					// Locks out further answers. RefreshAnimal, reached through Correct or Wrong,
					// clears isClick again before this handler returns.
					game.isClick = true;

					if (index == game.centerAnimal.GetComponent<CenterAnimal_zhaoxiangtong>().index )
					{
						game.Correct();
						shader.CurrectEvent();
					}
					else
					{
						game.Wrong();
						shader.WrongEvent();
					}
				}
			});
		}
	}
}
