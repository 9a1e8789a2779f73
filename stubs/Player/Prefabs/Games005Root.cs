// Part of the start (stubs/Player): the prefabs of the games at the root of 005_Dorbenix/src, as
// their prefab files hold them (written as code: the entry class, and the objects whose components
// the entry class's serialized fields and Find paths need; blank placeholders fill the rest).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static StandIn.Player.Build;

namespace StandIn.Player
{
    static partial class Prefabs
    {
        internal static void RegisterGames005Root()
        {
            Host.RegisterPrefab(ScenePath + "game_2048.prefab", Root005Game2048);
            Host.RegisterPrefab(ScenePath + "saolei.prefab", Root005Saolei);
            Host.RegisterPrefab("Grid", Root005SaoleiGrid);
            Host.RegisterPrefab(ScenePath + "paopaolong.prefab", Root005PaoPaoLong);
        }

        // G73 2048: UIManager_2048 with its UIAction on the root, the board's 16 tile texts.
        internal static void Root005Game2048(GameObject root)
        {
            root.AddComponent<UIAction>();
            UIManager_2048 ui = root.AddComponent<UIManager_2048>();
            ui.canvas = Add<Canvas>(root, "Canvas");
            GameObject panelMain = Node(root, "Canvas/PanelMain");
            Text(panelMain, "TextScore");
            Text(panelMain, "TextRecord");
            ui.panelAll = new[] { panelMain };
            GameObject floatWin = Node(root, "Canvas/FloatWin", typeof(Float_2048));
            Button(floatWin, "Back/BtnList/RankBtn");
            Button(floatWin, "Back/BtnList/RestartBtn");
            Button(floatWin, "Back/BtnList/QuitBtn");
            floatWin.SetActive(false);
            ui.floatWin = floatWin;
            ui.illustrateWin = Add<IllustrateWin_2048>(root, "Canvas/IllustrateWin");
            ui.illustrateWin.gameObject.SetActive(false);
            GameController_2048 board = Add<GameController_2048>(root, "Canvas/PanelMain/Board");
            board.cellTexts = new Text[GameController_2048.Size * GameController_2048.Size];
            for (int i = 0; i < board.cellTexts.Length; i++)
            {
                board.cellTexts[i] = Text(board.gameObject, "Cell" + i);
            }
        }

        // G77 Minesweeper: Saolei_GameControl (start, help, back, result panel) and the grid objects.
        internal static void Root005Saolei(GameObject root)
        {
            Saolei_GameControl control = root.AddComponent<Saolei_GameControl>();
            control.uiAction = root.AddComponent<UIAction>();
            control.canvas = Add<Canvas>(root, "Canvas");
            control.startPlay = Button(root, "Canvas/StartPlay");
            control.illustrateBtn = Button(root, "Canvas/IllustrateBtn");
            control.backBtn = Button(root, "Canvas/BackBtn");
            control.floatWin = Add<Saolei_Float>(root, "Canvas/FloatWin");
            control.floatWin.Message = Text(control.floatWin.gameObject, "Message");
            control.floatWin.reStartBtn = Button(control.floatWin.gameObject, "ReStartBtn");
            // The manager loads the cell prefab in its Start, which runs before the grid's.
            Saolei_GameManager manager = Add<Saolei_GameManager>(root, "GameManager");
            manager.gameControl = control;
            control.gridManager = Add<Saolei_GridManager>(root, "GridManager");
        }

        // The Minesweeper cell (Resources "Grid"): an unopened sprite named "def" and its Saolei_Element.
        internal static void Root005SaoleiGrid(GameObject root)
        {
            root.AddComponent<SpriteRenderer>().sprite = (Sprite)Host.Placeholder(typeof(Sprite), "def");
            root.AddComponent<BoxCollider2D>();
            root.AddComponent<Saolei_Element>();
        }

        // G74 bubble shooter: PPLBubbleManager with its PPLBubbleGrid; the ball template holds PPLBubble.
        internal static void Root005PaoPaoLong(GameObject root)
        {
            PPLBubbleManager manager = root.AddComponent<PPLBubbleManager>();
            root.AddComponent<PPLBubbleGrid>();
            manager.iAction = root.AddComponent<UIAction>();
            manager.ball = Host.BuildPrefab("PPLBall", ball =>
            {
                ball.AddComponent<SpriteRenderer>();
                ball.AddComponent<PPLBubble>();
            });
            Sprite[] sprites = new Sprite[8];
            for (int i = 0; i < 8; i++)
            {
                sprites[i] = (Sprite)Host.Placeholder(typeof(Sprite), "bubble_" + (i + 1));
            }
            manager._bubble_1 = sprites[0];
            manager._bubble_2 = sprites[1];
            manager._bubble_3 = sprites[2];
            manager._bubble_4 = sprites[3];
            manager._bubble_5 = sprites[4];
            manager._bubble_6 = sprites[5];
            manager._bubble_7 = sprites[6];
            manager._bubble_8 = sprites[7];
        }
    }
}
